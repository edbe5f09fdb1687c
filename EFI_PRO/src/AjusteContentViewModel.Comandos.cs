/*
 * Runs the map editor's commands: receiving and sending EFI maps through Service, switching the
 * module's active map, real-time editing, calibration and automapping dialogs, opening and saving
 * map files, and keeping tabs and conversions in step with the configuration. The commands share
 * state. MapaLido names the module slot the shown map matches, and _mapaChanged marks unsaved
 * edits. _isCopyingMapaEfi marks changes made by the program, which are neither edits nor
 * real-time requests, and _pwmEmPorcentagem tells whether the PWM maps show percentages. Anything
 * that replaces the map first goes through VerifyUpdateMapaAndTempoReal, and anything that writes
 * it to the module or a file runs inside ComPwmEmTempo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using Almeto.Collections;
using Almeto.Mvvm;
using EFI_PRO.CalibracaoMap;
using EFI_PRO.CalibracaoPonto;
using EFI_PRO.CalibracaoSonda;
using EFI_PRO.CalibracaoTps;
using EFI_PRO.ConfigEscalas;
using EFI_PRO.Mapa;
using EFI_PRO.Model;
using EFI_PRO.Resources.Strings;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Services.File;
using EFI_PRO.Settings;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.ViewModel;
using UIInteractionService.Interfaces;
using static Almeto.Mvvm.PropertyBridgeFactory;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace EFI_PRO
{
    internal partial class AjusteContentViewModel : NotificationObject
    {
        private static readonly string[] BancaSufixes = { "A", "B", "C" };

        /// <summary>
        /// Folder named MapasBase inside the application's base directory; UpdateBaseMaps fills it
        /// and GetBaseFile builds paths inside it.
        /// </summary>
        private static readonly string PastaMapasBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapasBase");

        /// <summary>
        /// The open and save dialogs offer both formats; IsArquivoComSenha tells which format a
        /// chosen path has by its extension.
        /// </summary>
        private static readonly FileFilter[] FiltrosMapa =
        {
            FileFilter.Create(MainWindowStrings.MapaFileFilter, MapaEfiSemSenhaFileExtension),
            FileFilter.Create(MainWindowStrings.MapaSenhaFileFilter, MapaEfiSenhaFileExtension)
        };

        /// <summary>
        /// True while the PWM tabs show bank B's map as a duty-cycle percentage instead of an
        /// injection time. AtualizarPwm changes it only after converting the cells, and
        /// AtualizarBancas hides bank B while it is set. ComPwmEmTempo and OnTipoMapaInjecaoChanged
        /// convert back to time for work that needs time values.
        /// </summary>
        private bool _pwmEmPorcentagem;

        #region Comandos

        /// <summary>
        /// The type arguments match ReceberMapa: a byte slot, integer progress and an EFI result.
        /// </summary>
        public AsyncDelegateWithParameterCommand<byte, int, EFI> ReceberMapaCommand { get; private set; }

        public AsyncDelegateWithParameterCommand<byte, int> EnviarMapaCommand { get; private set; }

        public Microsoft.Practices.Prism.Commands.DelegateCommand<bool?> AtivarTempoRealCommand { get; private set; }

        public DelegateCommand SalvarAlteracoesTempoRealCommand { get; private set; }

        public DelegateCommand SendDelayedTempoRealRequestsCommand { get; private set; }

        public DelegateCommand CalibrarPedalCommand { get; private set; }

        public DelegateCommand CalibrarPontoCommand { get; private set; }

        public DelegateCommand CalibrarMapCommand { get; private set; }

        public DelegateCommand CalibrarSondaCommand { get; private set; }

        public AsyncDelegateCommand<int, bool> ToDefaultCommand { get; private set; }

        public AsyncDelegateCommand<int> AutomapeamentoCommand { get; private set; }

        public Microsoft.Practices.Prism.Commands.DelegateCommand<byte?> TrocarMapaAtivoCommand { get; private set; }

        public Microsoft.Practices.Prism.Commands.DelegateCommand<object> ConfigurarEscalasCommand { get; private set; }

        public AsyncDelegateCommand<int> SaveCommand { get; private set; }

        public AsyncDelegateCommand<int> SaveAsCommand { get; private set; }

        public DelegateCommand UpdateMapCommand { get; private set; }

        public AsyncDelegateCommand<int> UpdateBaseMapsCommand { get; private set; }

        public InteractionRequest<CalibracaoTpsViewModel> CalibrarTpsInteractionRequest { get; private set; }

        public InteractionRequest<CalibracaoPontoViewModel> CalibrarPontoInteractionRequest { get; private set; }

        public InteractionRequest<AutomapeamentoViewModel> AutomapeamentoInteractionRequest { get; private set; }

        public InteractionRequest<PasswordRequestViewModel> PasswordRequestInteractionRequest { get; private set; }

        public InteractionRequest<CalibracaoMapViewModel> CalibrarMapInteractionRequest { get; private set; }

        public InteractionRequest<CalibracaoSondaViewModel> CalibrarSondaInteractionRequest { get; private set; }

        public InteractionRequest<SondaWindowViewModel> SondaWindowInteractionRequest { get; private set; }

        public InteractionRequest<ConfigEscalasViewModel> ConfigurarEscalasInteractionRequest { get; private set; }

        /// <summary>
        /// Read-only; AtivarTempoReal and OnServiceUnavailable set the field and raise this
        /// property's change themselves.
        /// </summary>
        public bool IsTempoRealAtivo
        {
            get { return _isTempoRealAtivo; }
        }

        /// <summary>
        /// True only when a module is connected and a map is loaded; OnServiceChanged raises its
        /// change and copies it to the datalogger item.
        /// </summary>
        public bool IsTraceEnabled
        {
            get { return Service != null && MapaEFI != null; }
        }

        private void CommandManagerRequerySuggested(object sender, EventArgs e)
        {
            // The Prism commands are refreshed with RaiseCanExecuteChanged and the asynchronous
            // Almeto commands with InvalidateCanExecute, so each command asks its Can method again
            // after Service, the map or the real-time state changes.
            foreach (var command in new[] { SalvarAlteracoesTempoRealCommand, SendDelayedTempoRealRequestsCommand, CalibrarPedalCommand, CalibrarPontoCommand, CalibrarMapCommand, CalibrarSondaCommand, UpdateMapCommand })
                command.RaiseCanExecuteChanged();
            AtivarTempoRealCommand.RaiseCanExecuteChanged();
            TrocarMapaAtivoCommand.RaiseCanExecuteChanged();
            ConfigurarEscalasCommand.RaiseCanExecuteChanged();
            ReceberMapaCommand.InvalidateCanExecute();
            EnviarMapaCommand.InvalidateCanExecute();
            ToDefaultCommand.InvalidateCanExecute();
            AutomapeamentoCommand.InvalidateCanExecute();
            SaveCommand.InvalidateCanExecute();
            SaveAsCommand.InvalidateCanExecute();
        }

        private void MostrarErro(Exception error)
        {
            // Cancellation shows no message. SaveAs throws OperationCanceledException when a
            // dialog is dismissed, and closing the automapping window cancels its work, so neither
            // case opens an error box.
            if (!(error is OperationCanceledException))
                _uiService.ShowMessage(MainWindowStrings.ErroDlgTitle, error.Message, MessageIcon.Error);
        }

        private void Registrar(string descricao)
        {
            ActionHistory.Add(new ActionHistoryItem(descricao));
        }

        #endregion

        #region Módulo

        private void OnServiceAvailable(object sender, EventArgs e)
        {
            bool quedaPorRuido;
            // The flag is read and cleared under the same lock that OnServiceUnavailable uses, so
            // a drop is reported on one reconnection only, even if the two events arrive on
            // different threads.
            lock (_quedaPorRuidoLock)
            {
                quedaPorRuido = _quedaPorRuido;
                _quedaPorRuido = false;
            }

            // The history entry, the message box and the property changes are queued on the
            // application's Dispatcher and run after this handler returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Registrar(MainWindowStrings.ModuloConectadoHistorico);
                if (quedaPorRuido)
                    _uiService.ShowMessage(MainWindowStrings.ModuloConectadoHistorico, MainWindowStrings.QuedaPorRuidoDlgMsg, MessageIcon.Warning);
                OnServiceChanged();
            }));
        }

        /// <summary>
        /// O módulo saiu: o tempo real acaba e o mapa lido deixa de valer para o módulo; se o tempo real estava ativo,
        /// a queda (em geral ruído elétrico do motor) é avisada quando o módulo voltar.
        /// </summary>
        private void OnServiceUnavailable(object sender, EventArgs e)
        {
            // The flag captures the real-time state at the moment of the drop, before the queued
            // work below sets _isTempoRealAtivo to false.
            lock (_quedaPorRuidoLock)
                _quedaPorRuido = _isTempoRealAtivo;

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_sondaWindowViewModel != null)
                    _sondaWindowViewModel.Confirmed = true;
                _isTempoRealAtivo = false;
                RaisePropertyChanged(() => IsTempoRealAtivo);
                // The shown map no longer matches a known module slot, so CanAtivarTempoReal stays
                // false until a map is received or sent again.
                MapaLido = null;
                Registrar(MainWindowStrings.ModuloDesconectadoHistorico);
                OnServiceChanged();
            }));
        }

        private void OnServiceChanged()
        {
            RaisePropertyChanged(() => Service);
            RaisePropertyChanged(() => IsTraceEnabled);
            // The datalogger item keeps its own copies of Service and IsTraceEnabled, so both are
            // pushed to it on every change.
            DataloggerItem.Content.Service = Service;
            DataloggerItem.Content.IsTraceEnabled = IsTraceEnabled;
            // Asks WPF to raise RequerySuggested, so the commands' Can methods are evaluated
            // again.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Pede uma senha ao usuário; nulo se ele desistiu.
        /// </summary>
        private PasswordRequestViewModel PedirSenha()
        {
            var pedido = new PasswordRequestViewModel();
            PasswordRequestInteractionRequest.Raise(pedido);
            // Confirmed is read as soon as Raise returns; null tells the caller that the user gave
            // up.
            return pedido.Confirmed ? pedido : null;
        }

        /// <summary>
        /// Depois de uma recusa do módulo, toma a senha que o usuário der para os próximos pedidos; falso se ele desistiu.
        /// </summary>
        private bool PedirSenhaModulo()
        {
            var pedido = PedirSenha();
            if (pedido == null)
                return false;

            // The bytes are copied into the existing _senha buffer, which ReceberMapa, EnviarMapa
            // and SalvarAlteracoesTempoReal pass to the module, so the next attempt uses them.
            pedido.SenhaBytes.CopyTo(_senha, 0);
            return true;
        }

        private async Task<EFI> ReceberMapa(byte mapa, IProgress<int> progress)
        {
            // Null means the user chose to keep unsaved edits, and OnReceberMapa then does
            // nothing.
            if (!VerifyUpdateMapaAndTempoReal())
                return null;

            // Each time the module refuses the password, the user is asked for another and the
            // read is tried again; if the user gives up, the refusal is rethrown. MapaLido changes
            // only after a successful read.
            while (true)
            {
                try
                {
                    var efi = await Service.GetMapaEFIAsync(mapa, _senha, progress);
                    MapaLido = mapa;
                    return efi;
                }
                catch (UnauthorizedAccessException)
                {
                    if (!PedirSenhaModulo())
                        throw;
                }
            }
        }

        private bool CanReceberMapa(byte mapa)
        {
            // Any slot may be requested; a connected module outside real-time mode is all that is
            // needed.
            return Service != null && !IsTempoRealAtivo;
        }

        private void OnReceberMapa(EFI efi)
        {
            if (efi == null)
                return;

            // A map from the module has no file yet, so the next Save becomes a Save As.
            FilePath = null;
            UpdateMapaEfi(efi);
            // Slots count from zero but the history counts from one, so slot 0 is shown as 1.
            Registrar(string.Format(MainWindowStrings.MapaRecebidoHistorico, MapaLido + 1));
        }

        private void OnReceberMapaError(Exception error)
        {
            MostrarErro(error);
        }

        private async Task EnviarMapa(byte mapa, IProgress<int> progress)
        {
            while (true)
            {
                try
                {
                    // Sending runs inside ComPwmEmTempo because the module stores the PWM maps as
                    // time, and a refused password is retried as in ReceberMapa. After success,
                    // MapaLido names the slot just written, which allows real-time mode.
                    await ComPwmEmTempo(() => Service.SetMapaEFIAsync(MapaEFI, mapa, _senha, progress));
                    MapaLido = mapa;
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    if (!PedirSenhaModulo())
                        throw;
                }
            }
        }

        private bool CanEnviarMapa(byte mapa)
        {
            // Sending also needs a loaded map.
            return Service != null && MapaEFI != null && !IsTempoRealAtivo;
        }

        private void OnEnviarMapa()
        {
            Registrar(MainWindowStrings.MapaEnviadoHistorico);
        }

        private void OnEnviarMapaError(Exception error)
        {
            MostrarErro(error);
        }

        private void TrocarMapaAtivo(byte? mapa)
        {
            // CanTrocarMapaAtivo requires a value, so Value is read without a check here.
            Service.TrocarMapaAtivo(mapa.Value);
            Registrar(string.Format(MainWindowStrings.MapaAtivoHistorico, mapa + 1));
        }

        private bool CanTrocarMapaAtivo(byte? mapa)
        {
            // Needs a chosen slot and no real-time mode, because real-time edits go to the
            // module's active map.
            return Service != null && mapa.HasValue && !IsTempoRealAtivo;
        }

        private async Task<bool> ToDefault(IProgress<int> progress)
        {
            // There are three outcomes. The result is false if the user declines, and true if the
            // module resets on the first try. Otherwise the user sees a second warning, and
            // ToDefaultAsync is called again with true only if they confirm. OnToDefaultFinish
            // records only a true result.
            if (!_uiService.ConfirmOperation(MainWindowStrings.ToDefaultDlgTitle, MainWindowStrings.ToDefaultDlgMsg, MessageIcon.Question))
                return false;

            if (await Service.ToDefaultAsync())
                return true;

            return _uiService.ConfirmOperation(MainWindowStrings.ToDefaultDlgTitle, MainWindowStrings.ToDefaultSenhaDlgMsg, MessageIcon.Warning)
                && await Service.ToDefaultAsync(true);
        }

        private bool CanToDefault()
        {
            return Service != null && !IsTempoRealAtivo;
        }

        private void OnToDefaultFinish(bool result)
        {
            if (result)
                Registrar(MainWindowStrings.ToDefaultHistorico);
        }

        private void OnToDefaultError(Exception error)
        {
            MostrarErro(error);
        }

        #endregion

        #region Calibrações

        private void CalibrarPedal()
        {
            CalibrarTpsInteractionRequest.Raise(new CalibracaoTpsViewModel(Service));
        }

        private bool CanCalibrarPedal()
        {
            return Service != null;
        }

        /// <summary>
        /// Com o tempo real ativo, o alinhamento que o usuário acerta na calibração vai na hora para o módulo.
        /// </summary>
        private void CalibrarPonto()
        {
            var calibracao = new CalibracaoPontoViewModel(Service, MapaEFI.ConfiguracoesIgnicao);
            // While this is set, TempoRealRequest grants configuration edits at once instead of
            // delaying them, so the alignment reaches the module during calibration.
            _calibrandoPonto = true;
            try
            {
                CalibrarPontoInteractionRequest.Raise(calibracao);
            }
            finally
            {
                // Runs even if the dialog throws: a point left locked is released, and the flag is
                // cleared.
                if (calibracao.IsPontoTravado)
                    calibracao.IsPontoTravado = false;
                _calibrandoPonto = false;
            }
        }

        private bool CanCalibrarPonto()
        {
            // Point calibration needs real-time mode, because the alignment set in the dialog goes
            // to the module at once.
            return Service != null && IsTempoRealAtivo;
        }

        private void CalibrarMap()
        {
            CalibrarMapInteractionRequest.Raise(new CalibracaoMapViewModel(Service));
        }

        private bool CanCalibrarMap()
        {
            return Service != null;
        }

        private void CalibrarSonda()
        {
            CalibrarSondaInteractionRequest.Raise(new CalibracaoSondaViewModel(Service));
        }

        private bool CanCalibrarSonda()
        {
            return Service != null;
        }

        /// <summary>
        /// Aplica aos mapas de injeção as correções que o módulo aprendeu com a sonda, linha a linha, enquanto a janela do
        /// automapeamento mostra o andamento; fechar a janela antes do fim para o automapeamento.
        /// </summary>
        private async Task Automapeamento(IProgress<int> progress)
        {
            // The token source and the window's view model are created before
            // AplicarAutomapeamento starts, because it reports into that view model and watches
            // that token.
            _automapeamentoCancellationTokenSource = new CancellationTokenSource();
            _automapeamentoViewModel = new AutomapeamentoViewModel(_automapeamentoCancellationTokenSource);
            // Started before the window is raised, so the rows are applied while the window is
            // open.
            var aplicacao = AplicarAutomapeamento(progress, _automapeamentoCancellationTokenSource.Token);
            AutomapeamentoInteractionRequest.Raise(_automapeamentoViewModel);
            // Once Raise returns, cancelling stops any rows not yet applied; if every row was
            // applied, it has no effect.
            _automapeamentoCancellationTokenSource.Cancel();
            // An early close ends here with OperationCanceledException, which MostrarErro does not
            // show; any other failure is passed on as well.
            await aplicacao;
        }

        private async Task AplicarAutomapeamento(IProgress<int> progress, CancellationToken cancelamento)
        {
            try
            {
                // Only the first bank of the TPS and MAP injection maps receives corrections.
                var mapaTps = MapaEFI.MapaInjecaoTPSCollection[0];
                var mapaMap = MapaEFI.MapaInjecaoMAPCollection[0];
                // The module is asked for corrections over the TPS map's RPM rows and the load
                // columns of each map's first row. The call runs on a worker thread, and the token
                // only stops it from starting if cancellation came first.
                var rpms = mapaTps.AsGenericEnumerable().Select(n => n.Linha).ToList();
                var correcoes = await Task.Run(() => Service.GetTabelaCorrecaoSonda(rpms,
                    mapaTps.AsGenericEnumerable().First().AsGenericEnumerable().Select(n => n.Carga).ToList(),
                    mapaMap.AsGenericEnumerable().First().AsGenericEnumerable().Select(n => n.Carga).ToList()), cancelamento);

                // One action per row, TPS rows first and then MAP rows; with 16 rows in each map
                // there are 32 actions.
                var linhas = AplicarCorrecoes(mapaTps, correcoes.Item1).Concat(AplicarCorrecoes(mapaMap, correcoes.Item2)).ToList();
                for (int i = 0; i < linhas.Count; i++)
                {
                    // Checked before each row, so a row is applied completely or not at all.
                    cancelamento.ThrowIfCancellationRequested();
                    linhas[i]();
                    // Progress after each row: with 32 rows, the eighth row gives 8 * 100 / 32 =
                    // 25.
                    _automapeamentoViewModel.Progresso = (i + 1) * 100 / linhas.Count;
                    progress.Report(_automapeamentoViewModel.Progresso);
                    // Lets the dispatcher run between rows, so the window can redraw and handle a
                    // close.
                    await Task.Yield();
                }
            }
            finally
            {
                // Set whether the rows finished, were cancelled or failed, so the window's view
                // model is confirmed in every case.
                _automapeamentoViewModel.Confirmed = true;
            }
        }

        /// <summary>
        /// A aplicação de cada linha das correções à linha do mapa: o tempo de cada célula cresce a porcentagem da correção.
        /// </summary>
        private static IEnumerable<Action> AplicarCorrecoes<TCarga>(IMapa<AlternableTempoInjecao, TCarga, RPM> mapa, IMapa<OperableCorrecaoDecimal, TCarga, RPM> correcoes)
        {
            // Rows, and the cells inside each row, are paired by position with Zip, stopping at
            // the shorter side. Nothing changes until an action runs, which lets
            // AplicarAutomapeamento check for cancellation and report progress between rows.
            return mapa.AsGenericEnumerable().Zip(correcoes.AsGenericEnumerable(), (linha, correcao) => new Action(() =>
            {
                foreach (var celula in linha.AsGenericEnumerable().Zip(correcao.AsGenericEnumerable(), Tuple.Create))
                    celula.Item1.Data.Tempo = celula.Item1.Data.Tempo * (1 + celula.Item2.Data.Porcentagem / 100);
            }));
        }

        private bool CanAutomapeamento()
        {
            // Needs a module to supply the corrections and a map to apply them to; real-time mode
            // does not block it.
            return Service != null && MapaEFI != null;
        }

        private void OnAutomapeamentoFinished()
        {
            Registrar(MainWindowStrings.AutomapeamentoHistorico);
        }

        private void OnAutomapeamentoError(Exception error)
        {
            MostrarErro(error);
        }

        #endregion
        #region Tempo real

        private void AtivarTempoReal(bool? ativar)
        {
            // The probe window's view model is confirmed before either change, as it is on
            // disconnection.
            if (_sondaWindowViewModel != null)
                _sondaWindowViewModel.Confirmed = true;
            if (ativar == true)
            {
                // Real-time edits go to the module's active map, so the module switches to the
                // slot the shown map came from; CanAtivarTempoReal guarantees that MapaLido has a
                // value.
                if (Service.MapaAtivo != MapaLido)
                    Service.TrocarMapaAtivo((byte)MapaLido);
                // TempoRealRequest is consulted for each edit and decides whether it goes now,
                // later or never.
                Service.AtivarTempoReal(MapaEFI, TempoRealRequest);
                _isTempoRealAtivo = true;
                // The probe window opens only when a probe sensor is configured, meaning the
                // choice is neither Desligado nor Nenhuma.
                if (MapaEFI.SensorSonda.Choice != SensorSondaChoice.Desligado && MapaEFI.SensorSonda.Choice != SensorSondaChoice.Nenhuma)
                {
                    _sondaWindowViewModel = new SondaWindowViewModel(Service.Medidores);
                    SondaWindowInteractionRequest.Raise(_sondaWindowViewModel);
                }
            }
            else
            {
                // Pending configuration edits are sent or discarded while real-time mode is still
                // on.
                VerifyDelayedTempoRealRequests();
                Service.DesativarTempoReal();
                _isTempoRealAtivo = false;
            }

            RaisePropertyChanged(() => IsTempoRealAtivo);
            CommandManager.InvalidateRequerySuggested();
        }

        private bool CanAtivarTempoReal(bool? ativar)
        {
            // MapaLido has a value only after a map was received from or sent to the module;
            // opening a file or a disconnection clears it.
            return Service != null && MapaEFI != null && MapaLido.HasValue;
        }

        /// <summary>
        /// O destino de cada alteração do mapa em tempo real: nenhum para os valores que o próprio programa converte ou
        /// copia; depois, com a confirmação do usuário, para as configurações (salvo durante a calibração do ponto);
        /// já, para as demais.
        /// </summary>
        private TempoRealRequestResponse TempoRealRequest(string campo, object valor)
        {
            // Checked first, so conversions and copies made by the program are denied on every
            // tab.
            if (_isCopyingMapaEfi)
                return TempoRealRequestResponse.Denied;
            // Edits on the configuration tab wait for the user's confirmation, except while
            // CalibrarPonto is running.
            if (CurrentItem == ConfiguracoesItem && !_calibrandoPonto)
                return TempoRealRequestResponse.Delayed;
            return TempoRealRequestResponse.Granted;
        }

        private void SalvarAlteracoesTempoReal()
        {
            // Real-time edits are saved in the slot the shown map came from, using the module
            // password held in _senha.
            Service.SalvarAlteracoesTempoReal((byte)MapaLido, _senha);
        }

        private bool CanSalvarAlteracoesTempoReal()
        {
            // Saving needs real-time mode and a known slot; SalvarAlteracoesTempoReal casts
            // MapaLido and relies on it having a value.
            return IsTempoRealAtivo && Service != null && MapaLido.HasValue;
        }

        private void SendDelayedTempoRealRequests()
        {
            Service.SendDelayedTempoRealRequests();
        }

        private bool CanSendDelayedTempoRealRequests()
        {
            return IsTempoRealAtivo && Service != null && Service.HasDelayedTempoRealRequests();
        }

        /// <summary>
        /// Pergunta se as alterações das configurações guardadas para depois vão agora para o módulo ou são descartadas.
        /// </summary>
        private void VerifyDelayedTempoRealRequests()
        {
            // With no module, or no pending edits, nothing is asked.
            if (Service == null || !Service.HasDelayedTempoRealRequests())
                return;

            if (_uiService.ConfirmOperation(MainWindowStrings.AlteracoesPendentesDlgTitle, MainWindowStrings.AlteracoesPendentesDlgMsg, MessageIcon.Question))
                Service.SendDelayedTempoRealRequests();
            else
                Service.ClearDelayedTempoRealRequests();
        }

        #endregion

        #region Arquivos

        private static bool IsArquivoComSenha(string caminho)
        {
            // The comparison ignores case, so an upper-case extension still marks a password file.
            return string.Equals(Path.GetExtension(caminho), MapaEfiSenhaFileExtension, StringComparison.OrdinalIgnoreCase);
        }

        private static string GetBaseFile(string fileName)
        {
            return Path.Combine(PastaMapasBase, fileName);
        }

        private async Task<EFI> AbrirMapa(string filePath, IProgress<int> progress)
        {
            if (!VerifyUpdateMapaAndTempoReal())
                return null;

            // Kept in a field because OnAbrirMapa needs the path after the read finishes. A null
            // argument opens the file dialog, and cancelling that dialog returns null.
            _openingFilePath = filePath ?? _uiService.OpenFile(null, FiltrosMapa);
            if (_openingFilePath == null)
                return null;

            // A file without the password extension is read directly and leaves _senhaArquivo
            // unchanged.
            if (!IsArquivoComSenha(_openingFilePath))
                return await FileServiceFactory.Instance.FileService.GetAsync(_openingFilePath, progress);

            var pedido = PedirSenha();
            // Cancelling the password prompt returns null, which OnAbrirMapa ignores.
            if (pedido == null)
                return null;

            var efi = await FileServiceFactory.Instance.FileService.GetWithPasswordAsync(_openingFilePath, pedido.Senha, progress);
            // The password is kept only after a successful read, so a later Save writes the file
            // with the same password.
            _senhaArquivo = pedido.Senha;
            return efi;
        }

        private void OnAbrirMapa(EFI efi)
        {
            if (efi == null)
                return;

            // A map from a file matches no module slot, so real-time mode waits until the map is
            // sent.
            MapaLido = null;
            UpdateMapaEfi(efi);
            // FilePath is set only after UpdateMapaEfi, using the path this read used.
            FilePath = _openingFilePath;
            Registrar(string.Format(MainWindowStrings.MapaAbertoHistorico, FilePath));
        }

        private void OnAbrirMapaError(Exception error)
        {
            MostrarErro(error);
        }

        private Task Save(IProgress<int> progress)
        {
            // When FilePath is null, as after receiving a map from the module, Save falls back to
            // SaveAs.
            return FilePath == null ? SaveAs(progress) : SalvarEm(FilePath, _senhaArquivo, progress);
        }

        private bool CanSave()
        {
            return MapaEFI != null;
        }

        private async Task SaveAs(IProgress<int> progress)
        {
            // The map name, with NUL and space padding stripped from both ends, is proposed as the
            // file name.
            var caminho = _uiService.SaveFile(null, MapaEFI.Nome.Trim('\0', ' '), FiltrosMapa);
            if (caminho == null)
                throw new OperationCanceledException();

            // For a path without the password extension, the current file password is carried
            // along; the save does not use it, and it stays in _senhaArquivo.
            var senha = _senhaArquivo;
            if (IsArquivoComSenha(caminho))
            {
                var pedido = PedirSenha();
                if (pedido == null)
                    throw new OperationCanceledException();
                senha = pedido.Senha;
            }

            await SalvarEm(caminho, senha, progress);
        }

        private bool CanSaveAs()
        {
            return MapaEFI != null;
        }

        private async Task SalvarEm(string caminho, string senha, IProgress<int> progress)
        {
            var fileService = FileServiceFactory.Instance.FileService;
            // Files store the PWM maps as time, so the save runs inside ComPwmEmTempo.
            await ComPwmEmTempo(() => IsArquivoComSenha(caminho)
                ? fileService.SaveWithPasswordAsync(MapaEFI, caminho, senha, progress)
                : fileService.SaveAsync(MapaEFI, caminho, progress));
            // The path, the password and the unsaved flag change only after the write succeeds; a
            // failed save leaves them as they were.
            _senhaArquivo = senha;
            FilePath = caminho;
            _mapaChanged = false;
        }

        private void OnSaveFinish()
        {
            Registrar(string.Format(MainWindowStrings.MapaSalvoHistorico, FilePath));
            // A successful save closes the conversion notice that UpdateMap left in the history.
            if (_timedConvertMapItem != null)
                _timedConvertMapItem.Close();
        }

        private void OnSaveError(Exception error)
        {
            MostrarErro(error);
        }

        /// <summary>
        /// Copia para a pasta dos mapas base, usados pelo assistente de mapa novo, os mapas da pasta que o usuário escolher.
        /// </summary>
        private async Task UpdateBaseMaps(IProgress<int> progress)
        {
            var pasta = _uiService.OpenDirectory();
            if (pasta == null)
                return;

            // Copying runs on a worker thread and overwrites base maps that have the same name.
            // Only files with the no-password extension are copied. With 4 files, progress reports
            // 25, 50, 75 and 100; with none, the loop never divides and the history records 0.
            var quantidade = await Task.Run(() =>
            {
                Directory.CreateDirectory(PastaMapasBase);
                var arquivos = Directory.GetFiles(pasta, "*" + MapaEfiSemSenhaFileExtension);
                for (int i = 0; i < arquivos.Length; i++)
                {
                    File.Copy(arquivos[i], GetBaseFile(Path.GetFileName(arquivos[i])), true);
                    progress.Report((i + 1) * 100 / arquivos.Length);
                }
                return arquivos.Length;
            });
            Registrar(string.Format(MainWindowStrings.MapasBaseHistorico, quantidade));
        }

        private void OnUpdateBaseMapsError(Exception error)
        {
            MostrarErro(error);
        }

        #endregion

        #region Mapa

        /// <summary>
        /// Antes de trocar o mapa: confirma o descarte de alterações não salvas e desliga o tempo real.
        /// </summary>
        private bool VerifyUpdateMapaAndTempoReal()
        {
            // Returns false only when the map has unsaved edits and the user refuses to discard
            // them.
            if (MapaEFI != null && _mapaChanged
                && !_uiService.ConfirmOperation(MainWindowStrings.MapaAlteradoDlgTitle, MainWindowStrings.MapaAlteradoDlgMsg, MessageIcon.Question))
                return false;

            // Turning real-time mode off may itself ask about pending configuration edits.
            if (IsTempoRealAtivo)
                AtivarTempoReal(false);
            return true;
        }

        /// <summary>
        /// Mostra <paramref name="efi"/>: o primeiro mapa monta as abas; os seguintes são copiados para o mapa já mostrado.
        /// </summary>
        private void UpdateMapaEfi(EFI efi)
        {
            // Later maps are copied into the one already shown instead of replacing it, and
            // _mapaChanged is cleared afterwards because the copy is not an edit.
            if (MapaEFI == null)
                MapaEFI = efi;
            else
                CopyMapaEfi(efi);
            _mapaChanged = false;

            // When _verifyForErrors is set, the check walks every model object of the map and
            // warns once if any of them reports errors through INotifyDataErrorInfo.
            if (_verifyForErrors && ObjetosDoMapa(MapaEFI, new HashSet<object>()).OfType<INotifyDataErrorInfo>().Any(n => n.HasErrors))
                _uiService.ShowMessage(MainWindowStrings.MapaComErrosDlgTitle, MainWindowStrings.MapaComErrosDlgMsg, MessageIcon.Warning);
        }

        /// <summary>
        /// Marca o mapa como alterado a cada mudança de um objeto dele que não venha de uma cópia ou conversão do programa.
        /// </summary>
        private void AddHandlersToAllPropertyChanged()
        {
            // Each handler ignores changes made while _isCopyingMapaEfi is set, so copies and PWM
            // conversions do not mark the map as edited.
            foreach (var objeto in ObjetosDoMapa(MapaEFI, new HashSet<object>()))
            {
                objeto.PropertyChanged += (sender, e) =>
                {
                    if (!_isCopyingMapaEfi)
                        _mapaChanged = true;
                };
            }
        }

        /// <summary>
        /// Os objetos do modelo que formam o mapa: ele, os das suas propriedades, os itens das suas coleções e as
        /// linhas, cargas e dados dos seus mapas.
        /// </summary>
        private static IEnumerable<INotifyPropertyChanged> ObjetosDoMapa(object objeto, HashSet<object> vistos)
        {
            // Nulls, strings and value types end the walk, and vistos makes each object visited
            // once, which stops cycles and duplicates.
            if (objeto == null || objeto is string || objeto.GetType().IsValueType || !vistos.Add(objeto))
                yield break;

            // Only objects that raise PropertyChanged are yielded, but every object is still
            // searched for children.
            if (objeto is INotifyPropertyChanged)
                yield return (INotifyPropertyChanged)objeto;

            // Collections are walked through their items only. Objects in the EFI_PRO or ALMETO
            // namespaces are walked through their public instance properties that take no index.
            // Any other object ends the walk there. The walk is lazy and yields each object as it
            // is reached.
            var filhos = objeto is IEnumerable
                ? ((IEnumerable)objeto).Cast<object>()
                : objeto.GetType().Namespace.StartsWith("EFI_PRO") || objeto.GetType().Namespace.StartsWith("ALMETO")
                    ? objeto.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(n => n.GetIndexParameters().Length == 0).Select(n => n.GetValue(objeto, null))
                    : Enumerable.Empty<object>();
            foreach (var filho in filhos)
                foreach (var neto in ObjetosDoMapa(filho, vistos))
                    yield return neto;
        }

        private void AddIgnicaoAjusteRapidoBridges(MapaIgnicaoSimplificadoViewModel mapaPontoRpm)
        {
            // Earlier bridges are removed from the list first, so it holds only the bridge for the
            // current map.
            _ignicaoAjusteRapidoBridges.Clear();
            // Keeps CorrecoesPontoItem.Content.AjusteRapidoIgnicaoTotal equal to
            // MapaEFI.AjusteRapidoIgnicaoTotal. The value is copied now, and again whenever a
            // property along either path changes.
            _ignicaoAjusteRapidoBridges.Add(CreatePropertyBridge(this, () => CorrecoesPontoItem.Content.AjusteRapidoIgnicaoTotal, () => MapaEFI.AjusteRapidoIgnicaoTotal, true));
        }

        private void ConfigurarEscalas(object parameter)
        {
            // The scale dialog receives the four scale objects held by this view model.
            ConfigurarEscalasInteractionRequest.Raise(new ConfigEscalasViewModel(_escalaRpm, _escalaTps, _escalaMap, _escalaTemperatura));
        }

        private bool CanConfigurarEscalas(object parameter)
        {
            return MapaEFI != null;
        }

        /// <summary>
        /// Converte o mapa para completo (a correção por rotação entra nos mapas de injeção) e deixa o aviso no
        /// histórico até que o mapa seja salvo.
        /// </summary>
        private void UpdateMap()
        {
            MapaEFI.ConfiguracoesInjecao.TipoMapaInjecao = TipoMapa.Completo;
            // Any earlier notice is closed first, so the history holds a single conversion notice
            // until OnSaveFinish closes it.
            if (_timedConvertMapItem != null)
                _timedConvertMapItem.Close();
            _timedConvertMapItem = new TimedItem<ActionHistoryItem>(new ActionHistoryItem(MainWindowStrings.MapaConvertidoHistorico), true);
            ActionHistory.Add(_timedConvertMapItem);
        }

        private bool CanUpdateMap()
        {
            // Enabled only when a map is loaded and it is not yet Completo;
            // OnTipoMapaInjecaoChanged refreshes it.
            return MapaEFI != null && MapaEFI.ConfiguracoesInjecao.TipoMapaInjecao != TipoMapa.Completo;
        }

        #endregion

        #region Configurações

        /// <summary>
        /// O motor carburado tem os mapas de injeção por TPS, corrigidos pela MAP; os demais, por MAP, corrigidos pelo TPS.
        /// </summary>
        private void OnTipoInjecaoMotorChanged(ConfiguracoesInjecao configuracoes)
        {
            var carburado = configuracoes.TipoInjecaoMotor == TipoInjecaoMotor.Carburado;
            MapaInjecaoTPSCollectionItem.IsVisible = carburado;
            MapaInjecaoMAPCollectionItem.IsVisible = !carburado;
            CorrecoesInjecaoItem.Content.CorrecaoInjecaoTPS.IsVisible = !carburado;
            CorrecoesInjecaoItem.Content.CorrecaoInjecaoMAP.IsVisible = carburado;
        }

        private void OnModoInjecaoChanged(ConfiguracoesInjecao configuracoes)
        {
            // Skipped during a copy, unlike the handlers for the bank type and for output 3.
            if (!_isCopyingMapaEfi)
                AtualizarBancas(configuracoes);
        }

        private void OnTipoBancoInjetoresChanged(ConfiguracoesInjecao configuracoes)
        {
            AtualizarBancas(configuracoes);
        }

        private void OnSaidaBanca3Changed(ConfiguracoesInjecao configuracoes)
        {
            // The new output is stored before AtualizarPwm reads it. AtualizarPwm runs before
            // AtualizarBancas because bank B's visibility depends on the _pwmEmPorcentagem value
            // it sets.
            saidaBanca3Anterior = configuracoes.SaidaBanca3;
            AtualizarPwm();
            AtualizarBancas(configuracoes);
        }

        private void OnShowTempoInjecaoAsDutyCicleChanged(EFISettings settings)
        {
            // Before a map is loaded there is nothing to convert.
            if (MapaEFI == null)
                return;

            AtualizarPwm();
            // The PWM mode is refreshed before the banks, as in OnSaidaBanca3Changed.
            AtualizarBancas(MapaEFI.ConfiguracoesInjecao);
        }

        /// <summary>
        /// A banca B injeta quando os bicos se dividem em dois grupos (dois por cilindro, ou semi-sequencial) e o seu
        /// mapa não está na aba PWM; a banca C, quando a saída 3 injeta.
        /// </summary>
        private void AtualizarBancas(ConfiguracoesInjecao configuracoes)
        {
            // Example: two injectors per cylinder while the PWM tabs show percentages hides bank
            // B, because its cells are on those tabs. Index 1 is bank B and index 2 is bank C in
            // both collections; bank A, at index 0, is not touched.
            var bancaB = (configuracoes.TipoBancoInjetores == TipoBancoInjetores.DoisPorCilindro || configuracoes.ModoInjecao == ModoInjecao.SemiSequencial)
                && !_pwmEmPorcentagem;
            var bancaC = configuracoes.SaidaBanca3 == SaidaBanca3.ECU;
            MapaInjecaoTPSCollectionItem.Content[1].IsVisible = MapaInjecaoMAPCollectionItem.Content[1].IsVisible = bancaB;
            MapaInjecaoTPSCollectionItem.Content[2].IsVisible = MapaInjecaoMAPCollectionItem.Content[2].IsVisible = bancaC;
        }

        /// <summary>
        /// Com a saída 3 em PWM e a configuração pedindo o ciclo de trabalho, as abas PWM mostram o mapa da banca B em
        /// porcentagem; senão ficam ocultas, e o mapa fica em tempo.
        /// </summary>
        private void AtualizarPwm()
        {
            var porcentagem = saidaBanca3Anterior == SaidaBanca3.Pwm && EFISettings.Default.ShowTempoInjecaAsDutyCicle;
            // Cells are converted only when the mode really changes, so repeated calls never
            // convert twice; visibility is set on every call.
            if (porcentagem != _pwmEmPorcentagem)
            {
                ConverterPwm(porcentagem);
                _pwmEmPorcentagem = porcentagem;
            }
            MapaPwmTpsItem.IsVisible = MapaPwmMapItem.IsVisible = porcentagem;
        }

        private void ConverterPwm(bool porcentagem)
        {
            // Both PWM tabs are converted together, so they always show the same unit.
            ChangeTempoPwm(MapaPwmTpsItem.Content, porcentagem);
            ChangeTempoPwm(MapaPwmMapItem.Content, porcentagem);
        }

        /// <summary>
        /// Faz <paramref name="acao"/> com os mapas PWM em tempo, como o módulo e os arquivos os guardam.
        /// </summary>
        private async Task ComPwmEmTempo(Func<Task> acao)
        {
            // The mode is captured, the maps are converted to time for the action, and the mode is
            // restored afterwards even if the action fails. _pwmEmPorcentagem itself stays
            // unchanged throughout.
            var porcentagem = _pwmEmPorcentagem;
            if (porcentagem)
                ConverterPwm(false);
            try
            {
                await acao();
            }
            finally
            {
                if (porcentagem)
                    ConverterPwm(true);
            }
        }

        /// <summary>
        /// Converte o mapa entre tempo e porcentagem. A conversão não é uma edição: não vai ao módulo, não marca o mapa
        /// como alterado, e nenhuma tabela de injeção (a banca B divide as células com a aba PWM) a recusa.
        /// </summary>
        private void ChangeTempoPwm<TCarga>(MapaTempoInjecaoViewModel<TCarga> mapa, bool toPwm) where TCarga : ModelBase, new()
        {
            // The previous copy flag is restored at the end instead of being cleared, so a
            // conversion made inside a copy leaves the flag set.
            var copiando = _isCopyingMapaEfi;
            _isCopyingMapaEfi = true;
            // Limits are switched off on every injection and PWM table before converting, so no
            // cell is refused partway through, and switched back on afterwards.
            var verificacoes = MapaInjecaoTPSCollectionItem.Content.Select(n => Verificacao(n.Content)).Concat(MapaInjecaoMAPCollectionItem.Content.Select(n => Verificacao(n.Content)))
                .Concat(new[] { Verificacao(MapaPwmTpsItem.Content), Verificacao(MapaPwmMapItem.Content) }).ToList();
            verificacoes.ForEach(n => n(false));
            mapa.ChangeTempoPwm(toPwm);
            verificacoes.ForEach(n => n(true));
            _isCopyingMapaEfi = copiando;
        }

        private static Action<bool> Verificacao<TCarga>(MapaTempoInjecaoViewModel<TCarga> mapa) where TCarga : ModelBase, new()
        {
            return ligar =>
            {
                if (!ligar)
                {
                    mapa.DisableMaxAndMinVerification();
                    return;
                }
                // The restore point is marked before the limits return, so a later refused edit
                // goes back to the converted values and not to those in the old unit.
                mapa.MarkRestorePoint();
                mapa.EnableMaxAndMinVerification();
            };
        }

        private void OnDeadTimeInjetoresChanged(ConfiguracoesInjecao configuracoes)
        {
            // Every cell of every TPS and MAP injection bank takes the new dead time, not only the
            // visible ones.
            var celulas = MapaEFI.MapaInjecaoTPSCollection.SelectMany(n => n.AsGenericEnumerable()).SelectMany(n => n.AsGenericEnumerable()).Select(n => n.Data)
                .Concat(MapaEFI.MapaInjecaoMAPCollection.SelectMany(n => n.AsGenericEnumerable()).SelectMany(n => n.AsGenericEnumerable()).Select(n => n.Data));
            foreach (var celula in celulas)
                celula.DeadTime = configuracoes.DeadTimeInjetores;
        }

        /// <summary>
        /// Ao passar a completo, a correção por rotação entra nos mapas de injeção, que já têm a rotação nas linhas.
        /// </summary>
        private void OnTipoMapaInjecaoChanged(ConfiguracoesInjecao configuracoes)
        {
            // Skipped during copies. The PWM maps are brought to time before the RPM correction is
            // built into the injection maps, and then returned to percentage.
            if (!_isCopyingMapaEfi && configuracoes.TipoMapaInjecao == TipoMapa.Completo)
            {
                var porcentagem = _pwmEmPorcentagem;
                if (porcentagem)
                    ConverterPwm(false);
                IncorporarCorrecaoRpm(MapaEFI);
                if (porcentagem)
                    ConverterPwm(true);
            }
            // CanUpdateMap depends on this type, so the command is refreshed on every change,
            // including changes made during a copy.
            UpdateMapCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A injeção semi-sequencial dispara os bicos aos pares de cilindros: com um número ímpar, volta a multiponto.
        /// </summary>
        private void OnNumeroCilindrosChanged(ConfiguracoesIgnicao configuracoes)
        {
            // Example: with 3 cylinders, 3 % 2 is 1, so semi-sequential becomes Multiponto; with 4
            // cylinders nothing changes.
            if (configuracoes.NumeroCilindros % 2 == 1 && MapaEFI.ConfiguracoesInjecao.ModoInjecao == ModoInjecao.SemiSequencial)
                MapaEFI.ConfiguracoesInjecao.ModoInjecao = ModoInjecao.Multiponto;
        }

        /// <summary>
        /// O motor dois tempos não tem comando de válvulas, logo nem sensor de fase.
        /// </summary>
        private void OnTipoMotorChanged(ConfiguracoesIgnicao configuracoes)
        {
            // Only DoisTempos forces FaseComando to Nenhum; other engine types leave it as it was
            // set.
            if (configuracoes.TipoMotor == TipoMotor.DoisTempos)
                configuracoes.FaseComando = FaseComando.Nenhum;
        }

        #endregion

        #region Cópias

        /// <summary>
        /// Copia o valor de cada célula de <paramref name="origem"/> para a célula na mesma posição de <paramref name="destino"/>.
        /// </summary>
        private static void CopyMapa<TData, TCarga, TLinha>(IMapa<TData, TCarga, TLinha> origem, IMapa<TData, TCarga, TLinha> destino) where TData : IOperable
        {
            // Rows and cells are paired by position, stopping at the shorter map. Destination
            // cells keep their objects and only take the Value.
            foreach (var linhas in origem.AsGenericEnumerable().Zip(destino.AsGenericEnumerable(), Tuple.Create))
                foreach (var celulas in linhas.Item1.AsGenericEnumerable().Zip(linhas.Item2.AsGenericEnumerable(), Tuple.Create))
                    celulas.Item2.Data.Value = celulas.Item1.Data.Value;
        }

        /// <summary>
        /// Copia e toma os valores copiados como os valores aos quais a tabela volta quando recusa uma edição.
        /// </summary>
        private static void CopyMapa<TData, TCarga, TLinha>(IMapa<TData, TCarga, TLinha> origem, IMapa<TData, TCarga, TLinha> destino, MapaViewModel<TData, TCarga, TLinha> viewModel)
            where TData : ModelBase, IOperable
            where TCarga : ModelBase, new()
            where TLinha : ModelBase, new()
        {
            CopyMapa(origem, destino);
            // Marked after the copy, so a refused edit returns to the copied values.
            viewModel.MarkRestorePoint();
        }

        private static void CopyInjecaoRapida(EFI origem, EFI destino)
        {
            // Each field is assigned on the existing object held by destino, so anything that
            // holds that object sees the new values.
            destino.InjecaoRapida.RPM = origem.InjecaoRapida.RPM;
            destino.InjecaoRapida.PulsoMaximo = origem.InjecaoRapida.PulsoMaximo;
            destino.InjecaoRapida.PulsoTotal = origem.InjecaoRapida.PulsoTotal;
            destino.InjecaoRapida.MotorFrio = origem.InjecaoRapida.MotorFrio;
            destino.InjecaoRapida.TempoInjecaoRapida = origem.InjecaoRapida.TempoInjecaoRapida;
            destino.InjecaoRapida.VariacaoCargaRapida = origem.InjecaoRapida.VariacaoCargaRapida;
        }

        private static void CopyCorrecaoInjecaoAposPartida(EFI origem, EFI destino)
        {
            destino.CorrecaoInjecaoAposPartida.ManterPor = origem.CorrecaoInjecaoAposPartida.ManterPor;
            destino.CorrecaoInjecaoAposPartida.Enriquecimento = origem.CorrecaoInjecaoAposPartida.Enriquecimento;
        }

        private static void CopyCorrecaoSonda(EFI origem, EFI destino)
        {
            destino.CorrecaoSonda.Correcao1 = origem.CorrecaoSonda.Correcao1;
            destino.CorrecaoSonda.Correcao2 = origem.CorrecaoSonda.Correcao2;
            destino.CorrecaoSonda.Correcao3 = origem.CorrecaoSonda.Correcao3;
            destino.CorrecaoSonda.Correcao4 = origem.CorrecaoSonda.Correcao4;
            destino.CorrecaoSonda.DadoExtra = origem.CorrecaoSonda.DadoExtra;
            destino.CorrecaoSonda.CorrecaoMaxima = origem.CorrecaoSonda.CorrecaoMaxima;
        }

        #endregion
    }
}
