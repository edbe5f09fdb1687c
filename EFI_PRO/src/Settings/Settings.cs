/*
 * Enumerations of predefined external sensors and of display units for temperature, pressure,
 * speed and air-fuel ratio.
 */
namespace EFI_PRO.Settings
{
    public enum SensorExternoPreDefinido
    {
        Configuravel,
        Spi17,
        Egt
    }

    public enum TemperatureUnits
    {
        Celsius, Farenheit
    }

    public enum PressureUnits
    {
        Bar, Psi, Kpa
    }

    public enum SpeedUnits
    {
        Kmh, Mph
    }

    public enum AirFuelRatioUnits
    {
        Lambda, Afr_Gasolina, Afr_Etanol, Afr_Metanol
    }
}
