/*
 * Holds the view models of the ignition timing tab: maps by RPM, MAP, TPS, engine and air
 * temperature, the MapaDefasagem map and AjusteRapidoIgnicaoTotal. There is no constructor, so
 * each property stays null until it is assigned, and each setter stores through
 * PropertyNotifier.SetAndRaiseIfNecessary.
 */
using ALMETO.Core;
using Almeto.Mvvm;
using EFI_PRO.Mapa;

namespace EFI_PRO
{
    /// <summary>
    /// A aba de ponto: os mapas de ponto por rotação, MAP, TPS e temperaturas, a defasagem e o ajuste rápido do ponto.
    /// </summary>
    internal class CorrecoesPontoContentViewModel : PropertyNotificationObject
    {
        /// <summary>
        /// The RPM map uses the simplified ignition map type, not the type the MapaDefasagem map
        /// uses.
        /// </summary>
        private MapaIgnicaoSimplificadoViewModel _mapaPontoRPM;
        private MapaIgnicaoMapViewModel _mapaPontoMAP;
        private MapaIgnicaoTpsViewModel _mapaPontoTPS;
        /// <summary>
        /// Engine and air temperature timing maps share one view model type and differ only by
        /// property.
        /// </summary>
        private MapaIgnicaoTemperaturaViewModel _mapaPontoTemperaturaMotor;
        private MapaIgnicaoTemperaturaViewModel _mapaPontoTemperaturaAr;
        private MapaSimplificadoPontoViewModel _mapaDefasagem;
        /// <summary>
        /// Unlike the other fields, this holds a PontoIgnicao model object, not a map view model.
        /// </summary>
        private PontoIgnicao _ajusteRapidoIgnicaoTotal;

        public MapaIgnicaoSimplificadoViewModel MapaPontoRPM
        {
            get { return _mapaPontoRPM; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaPontoRPM, value); }
        }

        public MapaIgnicaoMapViewModel MapaPontoMAP
        {
            get { return _mapaPontoMAP; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaPontoMAP, value); }
        }

        public MapaIgnicaoTpsViewModel MapaPontoTPS
        {
            get { return _mapaPontoTPS; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaPontoTPS, value); }
        }

        public MapaIgnicaoTemperaturaViewModel MapaPontoTemperaturaMotor
        {
            get { return _mapaPontoTemperaturaMotor; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaPontoTemperaturaMotor, value); }
        }

        public MapaIgnicaoTemperaturaViewModel MapaPontoTemperaturaAr
        {
            get { return _mapaPontoTemperaturaAr; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaPontoTemperaturaAr, value); }
        }

        public MapaSimplificadoPontoViewModel MapaDefasagem
        {
            get { return _mapaDefasagem; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaDefasagem, value); }
        }

        public PontoIgnicao AjusteRapidoIgnicaoTotal
        {
            get { return _ajusteRapidoIgnicaoTotal; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _ajusteRapidoIgnicaoTotal, value); }
        }
    }
}
