using ALMETO.Core;
using EFI_PRO.Mapa;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace EFI_PRO.ConfigEscalas
{
    /// <summary>
    /// A configuração das escalas dos mapas: as escalas de rotação, TPS, MAP e temperatura, cujos pontos
    /// são as cargas dos próprios mapas.
    /// </summary>
    internal class ConfigEscalasViewModel : Confirmation
    {
        public ConfigEscalasViewModel(EscalaRpm escalaRpm, Escala<TPS> escalaTps, EscalaMAP escalaMap, Escala<Temperatura> escalaTemperatura)
        {
            EscalaRpm = escalaRpm;
            EscalaTps = escalaTps;
            EscalaMap = escalaMap;
            EscalaTemperatura = escalaTemperatura;
        }

        public EscalaRpm EscalaRpm { get; private set; }

        public Escala<TPS> EscalaTps { get; private set; }

        public EscalaMAP EscalaMap { get; private set; }

        public Escala<Temperatura> EscalaTemperatura { get; private set; }
    }
}
