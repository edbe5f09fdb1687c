/*
 * Manages the datalogger tab with one shared list, Dataloggers, which mixes recordings received
 * from the module, recordings taken on the PC from the live gauges and recordings opened from
 * files. Each user action is a command whose can-execute depends on Service, IsTraceEnabled, the
 * recording in progress or the selection, so the setters of those values re-evaluate the matching
 * commands. Long operations run as async commands that report into Progresso and pass exceptions
 * to MostrarErro. Module items are tracked apart in _doModulo, so receiving again or erasing
 * removes only those.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Almeto.Mvvm;
using EFI_PRO.Resources.Strings;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Services.File;
using UIInteractionService.Interfaces;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace EFI_PRO.Graph
{
    /// <summary>
    /// A aba dos dataloggers: os do módulo (recebidos, ou apagados com a confirmação do usuário), os gravados no PC
    /// com os medidores enquanto <see cref="IsTraceEnabled"/>, e os abertos de arquivos; o selecionado pode ser salvo.
    /// </summary>
    internal class DataloggerContentViewModel : PropertyNotificationObject
    {
        public const string DataloggerFileExtension = ".dlg";

        private static readonly FileFilter[] FiltrosDatalogger = { FileFilter.Create(DataloggerStrings.DataloggerFileFilter, DataloggerFileExtension) };

        private readonly IUIInteractionService _uiService;
        private IDeviceEFIService _service;
        private bool _isTraceEnabled;
        private DataloggerEfi _selecionado;
        /// <summary>
        /// The PC recording in progress; while it is non-null Gravar is disabled and Parar is
        /// enabled.
        /// </summary>
        private DataloggerEfi _gravando;
        /// <summary>
        /// The items of Dataloggers that came from the module; it starts as an empty list so
        /// RemoverDoModulo works before the first receive.
        /// </summary>
        private IList<DataloggerEfi> _doModulo = new List<DataloggerEfi>();
        private int _progresso;

        public DataloggerContentViewModel(IUIInteractionService uiService)
        {
            _uiService = uiService;
            Dataloggers = new ObservableCollection<DataloggerEfi>();
            // Receiving runs only with a Service; progress goes to Progresso as a percentage and
            // the received list is handed to OnReceber.
            ReceberCommand = new AsyncDelegateCommand<GetDataloggersProgressInfo, IList<DataloggerEfi>>(n => Service.GetDataloggersAsync(n), () => Service != null,
                n => Progresso = n.Porcentagem, OnReceber, MostrarErro);
            // Erasing reports plain integer progress; OnApagar gets whether the erase actually
            // happened.
            ApagarCommand = new AsyncDelegateCommand<int, bool>(Apagar, () => Service != null, n => Progresso = n, OnApagar, MostrarErro);
            GravarCommand = new DelegateCommand(Gravar, () => IsTraceEnabled && _gravando == null);
            PararCommand = new DelegateCommand(Parar, () => _gravando != null);
            // A cancelled open yields null, which Adicionar ignores, so nothing is added.
            AbrirCommand = new AsyncDelegateCommand<int, DataloggerEfi>(Abrir, onFinished: Adicionar, onError: MostrarErro);
            SalvarCommand = new AsyncDelegateCommand<int>(Salvar, () => Selecionado != null, onError: MostrarErro);
        }

        public ObservableCollection<DataloggerEfi> Dataloggers { get; private set; }

        public DataloggerEfi Selecionado
        {
            get { return _selecionado; }
            // Salvar can run only with a selection, so its state is re-evaluated on each selection
            // change.
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _selecionado, value, (antigo, novo) => SalvarCommand.InvalidateCanExecute()); }
        }

        public int Progresso
        {
            get { return _progresso; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _progresso, value); }
        }

        /// <summary>
        /// O serviço do módulo, dado pela tela de ajuste quando o módulo aparece ou sai; com ele sai a gravação.
        /// </summary>
        public IDeviceEFIService Service
        {
            get { return _service; }
            set
            {
                // No equality check: any assignment, even of the same service, forgets the
                // recording in progress and re-evaluates the four commands that depend on Service
                // or the recording.
                _service = value;
                _gravando = null;
                ReceberCommand.InvalidateCanExecute();
                ApagarCommand.InvalidateCanExecute();
                AtualizarGravacao();
            }
        }

        public bool IsTraceEnabled
        {
            get { return _isTraceEnabled; }
            set
            {
                _isTraceEnabled = value;
                GravarCommand.RaiseCanExecuteChanged();
            }
        }

        public AsyncDelegateCommand<GetDataloggersProgressInfo, IList<DataloggerEfi>> ReceberCommand { get; private set; }

        public AsyncDelegateCommand<int, bool> ApagarCommand { get; private set; }

        public DelegateCommand GravarCommand { get; private set; }

        public DelegateCommand PararCommand { get; private set; }

        public AsyncDelegateCommand<int, DataloggerEfi> AbrirCommand { get; private set; }

        public AsyncDelegateCommand<int> SalvarCommand { get; private set; }

        /// <summary>
        /// Os dataloggers recebidos tomam na lista o lugar dos recebidos antes.
        /// </summary>
        private void OnReceber(IList<DataloggerEfi> dataloggers)
        {
            // Example: with module items A and B and a PC recording P in the list, receiving C
            // leaves P and C, and _doModulo becomes just C.
            RemoverDoModulo();
            _doModulo = dataloggers;
            foreach (var datalogger in dataloggers)
                Dataloggers.Add(datalogger);
        }

        private async Task<bool> Apagar(IProgress<int> progress)
        {
            // The && short-circuits: if the user declines, the module is not asked to erase and
            // the result is false, so OnApagar leaves the list alone.
            return _uiService.ConfirmOperation(DataloggerStrings.ApagarDlgTitle, DataloggerStrings.ApagarDlgMsg, MessageIcon.Question)
                && await Service.EraseDataloggersAsync(progress);
        }

        private void OnApagar(bool apagados)
        {
            if (apagados)
                RemoverDoModulo();
        }

        private void RemoverDoModulo()
        {
            // Remove does nothing for an item already gone from the list; DataloggerEfi does not
            // override Equals, so items are matched by reference.
            foreach (var datalogger in _doModulo)
                Dataloggers.Remove(datalogger);
            _doModulo = new List<DataloggerEfi>();
        }

        /// <summary>
        /// Começa a gravar os medidores no PC num datalogger novo, que aparece na lista e cresce a cada amostra.
        /// </summary>
        private void Gravar()
        {
            // The recording is named from the current time, then added and selected so it shows in
            // the list while it grows.
            _gravando = Service.GetDataloggerOfTrace(string.Format(DataloggerStrings.GravacaoNome, DateTime.Now));
            Adicionar(_gravando);
            AtualizarGravacao();
        }

        private void Parar()
        {
            Service.StopTraceInDatalogger(_gravando);
            _gravando = null;
            AtualizarGravacao();
        }

        private void AtualizarGravacao()
        {
            GravarCommand.RaiseCanExecuteChanged();
            PararCommand.RaiseCanExecuteChanged();
        }

        private async Task<DataloggerEfi> Abrir(IProgress<int> progress)
        {
            var caminho = _uiService.OpenFile(null, FiltrosDatalogger);
            // A null path means the user cancelled the dialog; otherwise the file is read
            // asynchronously with progress.
            return caminho == null ? null : await FileServiceFactory.Instance.FileService.GetDataloggerAsync(caminho, progress);
        }

        private void Adicionar(DataloggerEfi datalogger)
        {
            if (datalogger == null)
                return;

            Dataloggers.Add(datalogger);
            Selecionado = datalogger;
        }

        private Task Salvar(IProgress<int> progress)
        {
            // Taken before the dialog, so the object saved is the one selected when the command
            // started, even if the selection changes meanwhile.
            var datalogger = Selecionado;
            var caminho = _uiService.SaveFile(null, datalogger.Nome, FiltrosDatalogger);
            // A cancelled dialog returns an already completed task; otherwise the synchronous
            // SaveDatalogger call runs on the thread pool through Task.Run.
            return caminho == null ? Task.FromResult(0) : Task.Run(() => FileServiceFactory.Instance.FileService.SaveDatalogger(datalogger, caminho));
        }

        private void MostrarErro(Exception error)
        {
            _uiService.ShowMessage(MainWindowStrings.ErroDlgTitle, error.Message, MessageIcon.Error);
        }
    }
}
