using System.Configuration;
using ALMETO.Core;

namespace EFI_PRO.Settings
{
    /// <summary>
    /// As preferências do usuário, salvas entre as execuções do programa, e as conversões dos
    /// valores do mapa (em bar, graus Celsius e km/h) para as unidades escolhidas.
    /// </summary>
    internal sealed class EFISettings : ApplicationSettingsBase
    {
        private const decimal PsiPorBar = 14.5038M;
        private const decimal KpaPorBar = 100M;
        private const decimal KmPorMilha = 1.609344M;

        private static readonly EFISettings defaultInstance = (EFISettings)Synchronized(new EFISettings());

        public static EFISettings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowTempoInjecaAsDutyCicle
        {
            get { return (bool)this["ShowTempoInjecaAsDutyCicle"]; }
            set { this["ShowTempoInjecaAsDutyCicle"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool WizardForNewMaps
        {
            get { return (bool)this["WizardForNewMaps"]; }
            set { this["WizardForNewMaps"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ajuste")]
        public string DefaultMapaName
        {
            get { return (string)this["DefaultMapaName"]; }
            set { this["DefaultMapaName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Celsius")]
        public Temperatura.Unit TemperatureUnit
        {
            get { return (Temperatura.Unit)this["TemperatureUnit"]; }
            set { this["TemperatureUnit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Bar")]
        public PressureUnits PressureUnit
        {
            get { return (PressureUnits)this["PressureUnit"]; }
            set { this["PressureUnit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Kmh")]
        public SpeedUnits SpeedUnit
        {
            get { return (SpeedUnits)this["SpeedUnit"]; }
            set { this["SpeedUnit"] = value; }
        }

        /// <summary>
        /// Converte uma pressão em bar para a unidade escolhida.
        /// </summary>
        public decimal GetPressure(decimal bar, int decimalPlaces = 2)
        {
            return decimal.Round(bar * PressureFactor, decimalPlaces);
        }

        /// <summary>
        /// Converte uma temperatura em graus Celsius para a unidade escolhida.
        /// </summary>
        public decimal GetTemperature(decimal celsius)
        {
            return TemperatureUnit == Temperatura.Unit.Farenheit ? celsius * 9M / 5M + 32M : celsius;
        }

        /// <summary>
        /// Converte uma velocidade em km/h para a unidade escolhida.
        /// </summary>
        public decimal GetSpeed(decimal kmh)
        {
            return SpeedUnit == SpeedUnits.Mph ? kmh / KmPorMilha : kmh;
        }

        /// <summary>
        /// Converte uma pressão na unidade escolhida de volta para bar.
        /// </summary>
        internal decimal ToBar(decimal pressure)
        {
            return pressure / PressureFactor;
        }

        /// <summary>
        /// Converte uma temperatura na unidade escolhida de volta para graus Celsius.
        /// </summary>
        internal decimal ToCelsius(decimal temperature)
        {
            return TemperatureUnit == Temperatura.Unit.Farenheit ? (temperature - 32M) * 5M / 9M : temperature;
        }

        /// <summary>
        /// Converte uma velocidade na unidade escolhida de volta para km/h.
        /// </summary>
        internal decimal ToKmh(decimal speed)
        {
            return SpeedUnit == SpeedUnits.Mph ? speed * KmPorMilha : speed;
        }

        private decimal PressureFactor
        {
            get { return PressureUnit == PressureUnits.Psi ? PsiPorBar : PressureUnit == PressureUnits.Kpa ? KpaPorBar : 1M; }
        }
    }
}
