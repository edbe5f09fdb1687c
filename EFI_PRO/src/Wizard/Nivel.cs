/*
 * Enumerations for three-step levels, three-step graduation levels and the fuel types gasoline,
 * ethanol and methanol.
 */
namespace EFI_PRO.Wizard
{
    public enum Nivel
    {
        Baixa,
        Media,
        Alta
    }

    public enum NivelGraduacao
    {
        BaixaGraduacao,
        MediaGraduacao,
        AltaGraduacao
    }

    public enum TipoCombustivel
    {
        Gasolina,
        Etanol,
        Metanol
    }
}
