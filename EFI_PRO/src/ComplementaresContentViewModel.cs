/*
 * Groups the view models of the complementares tab: controls, cuts, sensors, starting injection
 * and the CAN panel, one property each. Nothing is created here; every property starts null until
 * the owner assigns it, and the view binds through these properties to each wrapper's ModelObject.
 * All setters share one pattern, handing the backing field by ref to
 * PropertyNotifier.SetAndRaiseIfNecessary, which stores the new value and deals with the change
 * notification, so replacing a whole sub view model is what refreshes its part of the tab.
 */
using Almeto.Mvvm;
using EFI_PRO.Alertas;
using EFI_PRO.Arrancada;
using EFI_PRO.ComandoVar;
using EFI_PRO.Common;
using EFI_PRO.ControleAntiLag;
using EFI_PRO.ControleBooster;
using EFI_PRO.ControleEletroventilador;
using EFI_PRO.ControleMarchaLenta;
using EFI_PRO.ControleTracao;
using EFI_PRO.CorteDesc;
using EFI_PRO.InjPartida;
using EFI_PRO.LimRotacao;
using EFI_PRO.Model;
using EFI_PRO.PainelCan;
using EFI_PRO.Sensores;

namespace EFI_PRO
{
    /// <summary>
    /// A aba dos complementares: controles, cortes, sensores e painel do mapa.
    /// </summary>
    internal class ComplementaresContentViewModel : PropertyNotificationObject
    {
        /// <summary>
        /// With no constructor, each of these fields is null until its setter runs, so bindings
        /// must tolerate null while the tab is empty.
        /// </summary>
        private EletroventiladorViewModel _eletroventilador;
        private CorteDesaceleracaoViewModel _corteDesaceleracao;
        private CheckControlViewModel _checkControl;
        private LimitadorRotacaoViewModel _limitadorRotacao;
        private CorteArrancadaViewModel _corteArrancada;
        private AntiLagViewModel _antiLag;
        /// <summary>
        /// Nitro has no dedicated view model and uses the generic ModelViewModel directly, so the
        /// view reaches its settings only through ModelObject.
        /// </summary>
        private ModelViewModel<Nitro> _nitro;
        private BoosterViewModel _booster;
        private ComandoVariavelViewModel _comandoVariavel;
        private MarchaLentaViewModel _marchaLenta;
        private ControleTracaoPontoViewModel _controleTracaoPonto;
        /// <summary>
        /// CorteAquecimento likewise uses the generic ModelViewModel with no extra members.
        /// </summary>
        private ModelViewModel<CorteAquecimento> _corteAquecimento;
        private SensorSondaViewModel _sensorSonda;
        /// <summary>
        /// Engine and air temperature share one view model type but keep separate fields, so
        /// replacing one leaves the other untouched.
        /// </summary>
        private SensorTemperaturaViewModel _sensorTemperaturaMotor;
        private SensorTemperaturaViewModel _sensorTemperaturaAr;
        /// <summary>
        /// Each external sensor has its own view model type, unlike the two temperature sensors.
        /// </summary>
        private SensorExterno1ViewModel _sensorExterno1;
        private SensorExterno2ViewModel _sensorExterno2;
        private SensorExterno3ViewModel _sensorExterno3;
        private InjecaoPartidaViewModel _injecaoPartida;
        private PainelCanViewModel _painelCan;

        /// <summary>
        /// Passing the field by ref lets the helper assign it itself, so the getter reflects the
        /// new value as soon as the setter returns.
        /// </summary>
        public EletroventiladorViewModel Eletroventilador
        {
            get { return _eletroventilador; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _eletroventilador, value); }
        }

        public CorteDesaceleracaoViewModel CorteDesaceleracao
        {
            get { return _corteDesaceleracao; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _corteDesaceleracao, value); }
        }

        public CheckControlViewModel CheckControl
        {
            get { return _checkControl; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _checkControl, value); }
        }

        public LimitadorRotacaoViewModel LimitadorRotacao
        {
            get { return _limitadorRotacao; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _limitadorRotacao, value); }
        }

        public CorteArrancadaViewModel CorteArrancada
        {
            get { return _corteArrancada; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _corteArrancada, value); }
        }

        public AntiLagViewModel AntiLag
        {
            get { return _antiLag; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _antiLag, value); }
        }

        /// <summary>
        /// The property type is the generic wrapper, so any ModelViewModel of Nitro can be
        /// assigned.
        /// </summary>
        public ModelViewModel<Nitro> Nitro
        {
            get { return _nitro; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _nitro, value); }
        }

        /// <summary>
        /// BoosterViewModel carries an IsEnabled flag of its own beside the model, which nothing in
        /// this class sets.
        /// </summary>
        public BoosterViewModel Booster
        {
            get { return _booster; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _booster, value); }
        }

        public ComandoVariavelViewModel ComandoVariavel
        {
            get { return _comandoVariavel; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _comandoVariavel, value); }
        }

        public MarchaLentaViewModel MarchaLenta
        {
            get { return _marchaLenta; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _marchaLenta, value); }
        }

        public ControleTracaoPontoViewModel ControleTracaoPonto
        {
            get { return _controleTracaoPonto; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _controleTracaoPonto, value); }
        }

        public ModelViewModel<CorteAquecimento> CorteAquecimento
        {
            get { return _corteAquecimento; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _corteAquecimento, value); }
        }

        public SensorSondaViewModel SensorSonda
        {
            get { return _sensorSonda; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _sensorSonda, value); }
        }

        /// <summary>
        /// Engine temperature sensor; the air sensor below uses the same type.
        /// </summary>
        public SensorTemperaturaViewModel SensorTemperaturaMotor
        {
            get { return _sensorTemperaturaMotor; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _sensorTemperaturaMotor, value); }
        }

        public SensorTemperaturaViewModel SensorTemperaturaAr
        {
            get { return _sensorTemperaturaAr; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _sensorTemperaturaAr, value); }
        }

        public SensorExterno1ViewModel SensorExterno1
        {
            get { return _sensorExterno1; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _sensorExterno1, value); }
        }

        public SensorExterno2ViewModel SensorExterno2
        {
            get { return _sensorExterno2; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _sensorExterno2, value); }
        }

        public SensorExterno3ViewModel SensorExterno3
        {
            get { return _sensorExterno3; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _sensorExterno3, value); }
        }

        public InjecaoPartidaViewModel InjecaoPartida
        {
            get { return _injecaoPartida; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _injecaoPartida, value); }
        }

        /// <summary>
        /// The CAN panel follows the same setter pattern as the other properties.
        /// </summary>
        public PainelCanViewModel PainelCan
        {
            get { return _painelCan; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _painelCan, value); }
        }
    }
}
