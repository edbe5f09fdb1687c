/*
 * Sets up the view model behind the map adjustment screen: nine tab items with their content view
 * models, the commands for moving maps to and from the device, real-time editing, calibrations,
 * automapping and map files, and the interaction requests that open each dialog. The constructor
 * also hooks WPF command requery, the device service factory's availability events and a settings
 * observer. MapaEFI holds the shared map instance; assigning a different one runs OnMapaEfiChanged
 * and then notifies. The fields keep per-session state such as the password buffer, the open file
 * path, the real-time timer and cancellation sources.
 */
using ALMETO.Core;
using Almeto.Collections;
using ALMETO.Controls;
using Almeto.Mvvm;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.ViewModel;
using EFI_PRO.Model;
using EFI_PRO.Mapa;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Wizard;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using UIInteractionService.Interfaces;
using EFI_PRO.Resources.Strings;
using EFI_PRO.CalibracaoMap;
using EFI_PRO.CalibracaoSonda;
using EFI_PRO.CalibracaoTps;
using EFI_PRO.CalibracaoPonto;
using System.Windows;
using EFI_PRO.Settings;
using EFI_PRO.ConfigEscalas;
using Microsoft.Win32;
using IOPath = System.IO.Path;
using System.Windows.Input;

namespace EFI_PRO
{
    internal partial class AjusteContentViewModel : NotificationObject
    {
        /// <summary>
        /// The two public extensions tell map files apart by their Senha and SemSenha suffixes;
        /// each value includes the leading dot, matching what System.IO.Path returns as an
        /// extension.
        /// </summary>
        public const string MapaEfiSemSenhaFileExtension = ".map";
        public const string MapaEfiSenhaFileExtension = ".pmap";

        private bool _isCopyingMapaEfi;
        /// <summary>
        /// The buffer length comes from PasswordRequestViewModel.TamanhoSenha, so both sides agree
        /// on the size; readonly fixes the array reference, not its contents.
        /// </summary>
        private readonly byte[] _senha = new byte[PasswordRequestViewModel.TamanhoSenha];
        private readonly IUIInteractionService _uiService;

        private PropertyObserver<ConfiguracoesInjecao> _configuracoesInjecaoObserver;
        private PropertyObserver<ConfiguracoesIgnicao> _configuracoesIgnicaoObserver;
        private readonly PropertyObserver<EFISettings> _settingsObserver;
        private PropertyBridge _boosterIsEnabledPropertyBridge;
        private PropertyBridge _correcaoSondaTipoInjecaoMotorPropertyBridge;
        private PropertyBridge _correcaoSondaPressaoMaximaTurboPropertyBridge;
        private readonly List<PropertyBridge> _ignicaoAjusteRapidoBridges = new List<PropertyBridge>();
        private AutomapeamentoViewModel _automapeamentoViewModel;
        private SondaWindowViewModel _sondaWindowViewModel;

        /// <summary>
        /// The flag is paired with the dedicated lock object below, so reads and writes of it are
        /// meant to happen under that lock.
        /// </summary>
        bool _quedaPorRuido;
        private readonly object _quedaPorRuidoLock = new object();
        private bool _verifyForErrors = true;
        private string _senhaArquivo;
        private SaidaBanca3 saidaBanca3Anterior;

        #region Escalas

        private EscalaRpm _escalaRpm;
        private Escala<TPS> _escalaTps;
        private EscalaMAP _escalaMap;
        private Escala<Temperatura> _escalaTemperatura;
        private EFI_PRO.Model.EFI _efi;
        private TabItemViewModel _currentItem;

        #endregion

        private PropertyObserver<ConfiguracoesInjecao> _observerConfigInjecao;
        private string _filePath;
        private int? _mapaLido;
        private string _openingFilePath;
        private bool _isTempoRealAtivo;
        private DispatcherTimer _tempoRealTimer;
        private bool _calibrandoPonto;
        private CancellationTokenSource _automapeamentoCancellationTokenSource;
        private TimedItem<ActionHistoryItem> _timedConvertMapItem;
        private bool _mapaChanged;
        private bool _incorrectPassword;
        /// <summary>
        /// Unlike the automapping source, which starts null, this source exists from construction,
        /// so it can be used before any connection event arrives.
        /// </summary>
        private CancellationTokenSource _connectionVerificationCancellationTokenSource = new CancellationTokenSource();

        #region Constructors

        /// <summary>
        /// The parameterless constructor chains to the main one with a new UI interaction service
        /// and an empty action history.
        /// </summary>
        public AjusteContentViewModel()
            : this(new UIInteractionService.Implementation.UIInteractionService(),
                new TimedObservableCollection<ActionHistoryItem>()
                )
        {
        }

        public AjusteContentViewModel(IUIInteractionService uiService, TimedObservableCollection<ActionHistoryItem> actionHistory)
        {
            // The UI service must be stored before the datalogger tab is built, because that tab's
            // content receives _uiService.
            _uiService = uiService;
            ActionHistory = actionHistory;

            // Each tab gets an image path, a label and initial content; null content is filled in
            // just below for four tabs, while both PWM tabs keep null content here.
            ConfiguracoesItem = new TabItemViewModel<ConfiguracoesContentViewModel>("Resources/Imagens/config_inj_ing.png", MainWindowStrings.ConfiguracoesLabel, null);
            CorrecoesPontoItem = new TabItemViewModel<CorrecoesPontoContentViewModel>("Resources/Imagens/mapa_ponto.png", MainWindowStrings.MapaPontoLabel, null);
            MapaInjecaoTPSCollectionItem = new TabItemViewModel<InjecaoTpsCollection>("Resources/Imagens/mapa_inj_tps.png", MainWindowStrings.InjecaoxTPSLabel, new InjecaoTpsCollection());
            MapaInjecaoMAPCollectionItem = new TabItemViewModel<InjecaoMapCollection>("Resources/Imagens/mapa_inj_map.png", MainWindowStrings.InjecaoxMAPLabel, new InjecaoMapCollection());
            MapaPwmTpsItem = new TabItemViewModel<MapaInjecaoTpsViewModel>("Resources/Imagens/mapa_pwm_tps.png", MainWindowStrings.PwmTpsLabel, null);
            MapaPwmMapItem = new TabItemViewModel<MapaInjecaoMapViewModel>("Resources/Imagens/mapa_pwm_map.png", MainWindowStrings.PwmMapLabel, null);
            CorrecoesInjecaoItem = new TabItemViewModel<CorrecoesInjecaoContentViewModel>("Resources/Imagens/mapa_injecao.png", MainWindowStrings.MapasInjecaoLabel, null);
            ComplementaresItem = new TabItemViewModel<ComplementaresContentViewModel>("Resources/Imagens/config.png", MainWindowStrings.ComplementaresLabel, null);
            DataloggerItem = new TabItemViewModel<Graph.DataloggerContentViewModel>(null, DataloggerStrings.DataloggerLabel, new Graph.DataloggerContentViewModel(_uiService));

            ConfiguracoesItem.Content = new ConfiguracoesContentViewModel();
            CorrecoesPontoItem.Content = new CorrecoesPontoContentViewModel();
            CorrecoesInjecaoItem.Content = new CorrecoesInjecaoContentViewModel();
            ComplementaresItem.Content = new ComplementaresContentViewModel();

            // The TPS injection tab stays in Items but hidden, so its place in the tab order is
            // kept.
            MapaInjecaoTPSCollectionItem.IsVisible = false;

            // Six tabs start deactivated; the PWM tabs and the datalogger keep whatever
            // TabItemViewModel sets by default.
            ConfiguracoesItem.IsActivated = false;
            CorrecoesPontoItem.IsActivated = false;
            MapaInjecaoTPSCollectionItem.IsActivated = false;
            MapaInjecaoMAPCollectionItem.IsActivated = false;
            CorrecoesInjecaoItem.IsActivated = false;
            ComplementaresItem.IsActivated = false;

            // The order of this list is the order of the nine tabs on screen.
            Items = new ObservableCollection<TabItemViewModel>
			{
				ConfiguracoesItem,
				MapaInjecaoTPSCollectionItem,
				MapaPwmTpsItem,
				MapaInjecaoMAPCollectionItem,
				MapaPwmMapItem,
				CorrecoesInjecaoItem,
				CorrecoesPontoItem,
				ComplementaresItem,
				DataloggerItem,
			};

            // Receiving yields an EFI result that goes to OnReceberMapa, and failures go to
            // OnReceberMapaError instead; sending has no result type.
            ReceberMapaCommand = new AsyncDelegateWithParameterCommand<byte, int, EFI_PRO.Model.EFI>(ReceberMapa, CanReceberMapa, onFinished: OnReceberMapa, onError: OnReceberMapaError);
            EnviarMapaCommand = new AsyncDelegateWithParameterCommand<byte, int>(EnviarMapa, CanEnviarMapa, onFinished: OnEnviarMapa, onError: OnEnviarMapaError);

            // Prism's generic DelegateCommand accepts only reference or nullable parameter types,
            // hence bool? here and byte? below.
            AtivarTempoRealCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<bool?>(AtivarTempoReal, CanAtivarTempoReal);
            SalvarAlteracoesTempoRealCommand = new DelegateCommand(SalvarAlteracoesTempoReal, CanSalvarAlteracoesTempoReal);
            SendDelayedTempoRealRequestsCommand = new DelegateCommand(SendDelayedTempoRealRequests, CanSendDelayedTempoRealRequests);
            CalibrarPedalCommand = new DelegateCommand(CalibrarPedal, CanCalibrarPedal);
            CalibrarPontoCommand = new DelegateCommand(CalibrarPonto, CanCalibrarPonto);
            ToDefaultCommand = new AsyncDelegateCommand<int, bool>(ToDefault, CanToDefault, onFinished: OnToDefaultFinish, onError: OnToDefaultError);
            AutomapeamentoCommand = new AsyncDelegateCommand<int>(Automapeamento, CanAutomapeamento, onFinished: OnAutomapeamentoFinished, onError: OnAutomapeamentoError);
            TrocarMapaAtivoCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<byte?>(TrocarMapaAtivo, CanTrocarMapaAtivo);
            ConfigurarEscalasCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(ConfigurarEscalas, CanConfigurarEscalas);

            WizardInteractionRequest = new InteractionRequest<EFIWizard>();
            CalibrarTpsInteractionRequest = new InteractionRequest<CalibracaoTpsViewModel>();
            CalibrarPontoInteractionRequest = new InteractionRequest<CalibracaoPontoViewModel>();
            AutomapeamentoInteractionRequest = new InteractionRequest<AutomapeamentoViewModel>();
            PasswordRequestInteractionRequest = new InteractionRequest<PasswordRequestViewModel>();
            CalibrarMapInteractionRequest = new InteractionRequest<CalibracaoMapViewModel>();
            CalibrarSondaInteractionRequest = new InteractionRequest<CalibracaoSondaViewModel>();
            SondaWindowInteractionRequest = new InteractionRequest<SondaWindowViewModel>();
            ConfigurarEscalasInteractionRequest = new InteractionRequest<ConfigEscalasViewModel>();

            CalibrarMapCommand = new DelegateCommand(CalibrarMap, CanCalibrarMap);
            CalibrarSondaCommand = new DelegateCommand(CalibrarSonda, CanCalibrarSonda);

            // Prism's DelegateCommand does not follow CommandManager itself, so this handler is
            // where WPF's requery suggestions reach this view model.
            CommandManager.RequerySuggested += CommandManagerRequerySuggested;

            // Passed positionally, the callbacks are progress, finish and error, so NovoMapa is
            // the only command here with a progress callback.
            NovoMapaCommand = new AsyncDelegateCommand<int>(NovoMapa, CanNovoMapa, OnNovoMapaProgress, OnNovoMapaFinish, OnNovoMapaError);
            // No can-execute delegate is given, so opening a map is never disabled by a condition
            // check.
            AbrirMapaCommand = new AsyncDelegateWithParameterCommand<string, int, EFI_PRO.Model.EFI>(AbrirMapa, onFinished: OnAbrirMapa, onError: OnAbrirMapaError);
            SaveCommand = new AsyncDelegateCommand<int>(Save, CanSave, onFinished: OnSaveFinish, onError: OnSaveError);
            SaveAsCommand = new AsyncDelegateCommand<int>(SaveAs, CanSaveAs, onFinished: OnSaveFinish, onError: OnSaveError);
            UpdateMapCommand = new DelegateCommand(UpdateMap, CanUpdateMap);
            // Only an error callback is supplied; a successful base map update runs no finish
            // handler.
            UpdateBaseMapsCommand = new AsyncDelegateCommand<int>(UpdateBaseMaps, onError: OnUpdateBaseMapsError);
            DeviceEFIServiceFactory.Instance.ServiceAvailable += OnServiceAvailable;
            DeviceEFIServiceFactory.Instance.ServiceUnavailable += OnServiceUnavailable;

            // Kept in a readonly field for the lifetime of the view model, the observer runs
            // OnShowTempoInjecaoAsDutyCicleChanged whenever that setting changes on
            // EFISettings.Default.
            _settingsObserver = new PropertyObserver<EFISettings>(EFISettings.Default);
            _settingsObserver.RegisterHandler(n => n.ShowTempoInjecaAsDutyCicle, OnShowTempoInjecaoAsDutyCicleChanged);
        }
        #endregion

        #region EFI Map

        public EFI_PRO.Model.EFI MapaEFI
        {
            get
            {
                return _efi;
            }
            set
            {
                // Assigning the map already held, as judged by the type's == operator, returns
                // early, so OnMapaEfiChanged and the notification never fire twice for one map.
                if (_efi == value)
                    return;

                _efi = value;

                // OnMapaEfiChanged runs before the notification, so bindings refreshed by it read
                // state already set up for the new map.
                OnMapaEfiChanged(_efi);

                RaisePropertyChanged(() => MapaEFI);
            }
        }
        #endregion
    }
}
