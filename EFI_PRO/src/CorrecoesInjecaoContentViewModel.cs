/*
 * Holds the view models of the injection corrections tab, one property per section. The TPS and
 * MAP tabs are created once in the constructor and never replaced, so anything they show changes
 * inside those tab objects. Every other section starts null and is swapped whole through its
 * setter, which stores through PropertyNotifier.SetAndRaiseIfNecessary. Nothing here builds those
 * view models or links them to each other; the code that fills the tab assigns them.
 */
using Almeto.Mvvm;
using EFI_PRO.AjRapidoInjecao;
using EFI_PRO.Common;
using EFI_PRO.CorrSonda;
using EFI_PRO.InjRapida;
using EFI_PRO.Mapa;
using EFI_PRO.Model;

namespace EFI_PRO
{
    /// <summary>
    /// A aba das correções de injeção: por temperaturas, rotação, bateria, TPS e MAP (abas próprias, pois o
    /// tipo de motor decide qual aparece), a injeção rápida, o ajuste rápido, a correção após a partida e a
    /// da sonda.
    /// </summary>
    internal class CorrecoesInjecaoContentViewModel : PropertyNotificationObject
    {
        /// <summary>
        /// Engine and air temperature maps share one view model type; only the property they sit in
        /// tells them apart.
        /// </summary>
        private MapaCorrecaoTemperaturaViewModel _mapaInjecaoTemperaturaMotor;
        private MapaCorrecaoTemperaturaViewModel _mapaInjecaoTemperaturaAr;
        private MapaCorrecaoRpmViewModel _correcaoInjecaoRPM;
        private MapaCorrecaoBateriaViewModel _correcaoInjecaoBateria;
        private InjecaoRapidaViewModel _injecaoRapida;
        private AjusteRapidoInjecaoViewModel _ajusteRapido;
        /// <summary>
        /// After-start correction has no dedicated view model, so the generic ModelViewModel
        /// wrapper is used directly.
        /// </summary>
        private ModelViewModel<CorrecaoInjecaoAposPartida> _correcaoInjecaoAposPartida;
        private CorrecaoSondaViewModel _correcaoSonda;

        public CorrecoesInjecaoContentViewModel()
        {
            // Both tabs get null for their first and last arguments and a fixed "TPS" or "MAP"
            // label; the private setters are used only here, so views can bind once to these
            // objects.
            CorrecaoInjecaoTPS = new TabItemViewModel<MapaCorrecaoTpsViewModel>(null, "TPS", null);
            CorrecaoInjecaoMAP = new TabItemViewModel<MapaCorrecaoMapViewModel>(null, "MAP", null);
        }

        public TabItemViewModel<MapaCorrecaoTpsViewModel> CorrecaoInjecaoTPS { get; private set; }

        public TabItemViewModel<MapaCorrecaoMapViewModel> CorrecaoInjecaoMAP { get; private set; }

        /// <summary>
        /// Like every setter below, this one stores the new view model through
        /// PropertyNotifier.SetAndRaiseIfNecessary instead of assigning the field directly.
        /// </summary>
        public MapaCorrecaoTemperaturaViewModel MapaInjecaoTemperaturaMotor
        {
            get { return _mapaInjecaoTemperaturaMotor; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaInjecaoTemperaturaMotor, value); }
        }

        public MapaCorrecaoTemperaturaViewModel MapaInjecaoTemperaturaAr
        {
            get { return _mapaInjecaoTemperaturaAr; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mapaInjecaoTemperaturaAr, value); }
        }

        public MapaCorrecaoRpmViewModel CorrecaoInjecaoRPM
        {
            get { return _correcaoInjecaoRPM; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _correcaoInjecaoRPM, value); }
        }

        public MapaCorrecaoBateriaViewModel CorrecaoInjecaoBateria
        {
            get { return _correcaoInjecaoBateria; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _correcaoInjecaoBateria, value); }
        }

        public InjecaoRapidaViewModel InjecaoRapida
        {
            get { return _injecaoRapida; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _injecaoRapida, value); }
        }

        public AjusteRapidoInjecaoViewModel AjusteRapido
        {
            get { return _ajusteRapido; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _ajusteRapido, value); }
        }

        public ModelViewModel<CorrecaoInjecaoAposPartida> CorrecaoInjecaoAposPartida
        {
            get { return _correcaoInjecaoAposPartida; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _correcaoInjecaoAposPartida, value); }
        }

        /// <summary>
        /// Replacing this swaps the whole sonda correction, including the SensorSonda fixed when it
        /// was constructed.
        /// </summary>
        public CorrecaoSondaViewModel CorrecaoSonda
        {
            get { return _correcaoSonda; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _correcaoSonda, value); }
        }
    }
}
