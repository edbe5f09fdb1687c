/*
 * Handles tab selection and new-map creation for the tuning view model. Switching tabs runs a hook
 * before and after the change: leaving the configuration tab while real time is active calls
 * VerifyDelayedTempoRealRequests, and after any switch pending real-time edits are saved when
 * allowed. NovoMapa takes the default map from "def.map" or CreateDefaultMapa and optionally runs
 * the wizard. It then chains MapaBaseInjecao, MapaBaseIgnicao and MapaBaseSonda; each builds a
 * base-file name from the wizard answers and copies tables from it, and the chain stops at the
 * first failure. The map is installed with error checking turned off, and FilePath and MapaLido
 * are cleared.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EFI_PRO.Model;
using EFI_PRO.Resources.Strings;
using EFI_PRO.Settings;
using EFI_PRO.Wizard;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Services.File;
using ALMETO.Infrastructure.Models;
using Almeto.Collections;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.ViewModel;
using UIInteractionService.Interfaces;
using ALMETO.Core;
using Almeto.Mvvm;

namespace EFI_PRO
{
    internal partial class AjusteContentViewModel : NotificationObject
    {
        #region Public Properties

        public ObservableCollection<TabItemViewModel> Items { get; set; }

        public TabItemViewModel CurrentItem
        {
            get { return _currentItem; }
            set
            {
                if (_currentItem == value)
                    return;

                // Setting the same item returns early with no hooks. Otherwise
                // OnCurrentItemChanging runs while _currentItem still holds the old tab, then the
                // field changes, then OnCurrentItemChanged runs, and PropertyChanged is raised
                // last, after both hooks.
                OnCurrentItemChanging(_currentItem, value);
                var oldValue = _currentItem;
                _currentItem = value;
                OnCurrentItemChanged(oldValue, _currentItem);
                RaisePropertyChanged(() => CurrentItem);
            }
        }

        protected virtual void OnCurrentItemChanging(TabItemViewModel oldValue, TabItemViewModel newValue)
        {
            // Only leaving ConfiguracoesItem triggers the check; switching onto it, or between
            // other tabs, does not.
            if (IsTempoRealAtivo && oldValue == ConfiguracoesItem)
            {
                VerifyDelayedTempoRealRequests();
            }
        }

        protected virtual void OnCurrentItemChanged(TabItemViewModel oldValue, TabItemViewModel newValue)
        {
            // Runs after every actual tab change while real time is active, not only when leaving
            // the configuration tab.
            if (IsTempoRealAtivo && CanSalvarAlteracoesTempoReal())
            {
                SalvarAlteracoesTempoReal();
            }
        }

        public TabItemViewModel<ConfiguracoesContentViewModel> ConfiguracoesItem { get; private set; }

        protected void OnRotacaoMaximaChanged(ConfiguracoesInjecao configuracoes = null)
        {
            // Reads the value from MapaEFI, so after the call
            // CorteArrancada.MaximoRotacaoFinalControle equals the current
            // ConfiguracoesInjecao.RotacaoMaxima.
            MapaEFI.CorteArrancada.MaximoRotacaoFinalControle = MapaEFI.ConfiguracoesInjecao.RotacaoMaxima;
        }

        public TabItemViewModel<CorrecoesPontoContentViewModel> CorrecoesPontoItem { get; private set; }

        public TabItemViewModel<InjecaoTpsCollection> MapaInjecaoTPSCollectionItem { get; private set; }

        public TabItemViewModel<InjecaoMapCollection> MapaInjecaoMAPCollectionItem { get; private set; }

        public TabItemViewModel<Mapa.MapaInjecaoTpsViewModel> MapaPwmTpsItem { get; private set; }

        public TabItemViewModel<Mapa.MapaInjecaoMapViewModel> MapaPwmMapItem { get; private set; }

        public TabItemViewModel<CorrecoesInjecaoContentViewModel> CorrecoesInjecaoItem { get; private set; }

        public TabItemViewModel<ComplementaresContentViewModel> ComplementaresItem { get; private set; }

        public TabItemViewModel<Graph.DataloggerContentViewModel> DataloggerItem { get; private set; }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (_filePath == value)
                    return;

                _filePath = value;
                RaisePropertyChanged(() => FilePath);
            }
        }

        public int? MapaLido
        {
            get { return _mapaLido; }
            set
            {
                if (_mapaLido == value)
                    return;

                _mapaLido = value;
                // The command is re-queried before PropertyChanged on every real change, including
                // when NovoMapa resets the value to null.
                AtivarTempoRealCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => MapaLido);
            }
        }

        /// <summary>
        /// Resolved from the factory singleton on each access, so it reflects whatever service the
        /// factory holds at that moment.
        /// </summary>
        public IDeviceEFIService Service => DeviceEFIServiceFactory.Instance.DeviceEFIService;

        public TimedObservableCollection<ActionHistoryItem> ActionHistory { get; private set; }

        public InteractionRequest<EFIWizard> WizardInteractionRequest { get; private set; }

        public AsyncDelegateCommand<int> NovoMapaCommand { get; private set; }

        private bool CanNovoMapa()
        {
            return true;
        }

        private async Task NovoMapa(IProgress<int> progress)
        {
            // If this check fails, nothing is loaded and the current map stays in place.
            if (!VerifyUpdateMapaAndTempoReal())
                return;

            // A "def.map" base file, when present, takes priority over the built-in defaults from
            // CreateDefaultMapa.
            var baseFile = GetBaseFile("def.map");
            EFI efi;
            if (File.Exists(baseFile))
            {
                efi = await FileServiceFactory.Instance.FileService.GetAsync(baseFile, progress);
            }
            else
            {
                efi = CreateDefaultMapa();
            }

            if (EFISettings.Default.WizardForNewMaps)
            {
                var wizard = new EFIWizard(efi);

                WizardInteractionRequest.Raise(wizard);

                // Cancel without IsForceCreateMap abandons the whole operation. Cancel with
                // IsForceCreateMap skips the base-file lookups but still installs efi.
                if (wizard.Result == ALMETO.Infrastructure.InteractionRequests.ConfirmationPopupWindowNotication.ResultOptions.Cancel && !wizard.IsForceCreateMap)
                    return;

                if (!wizard.IsForceCreateMap)
                {
                    // The base tables are applied to the map stored in the wizard context under
                    // MapaContextKey.
                    var mapa = (EFI) wizard.Context[EFIWizard.MapaContextKey];

                    // The lookups short-circuit. If the injection base is missing, the ignition
                    // and sonda bases are not tried, and the warning below appears once.
                    var found = await MapaBaseInjecao(mapa, wizard, progress);

                    if (found)
                        found = await MapaBaseIgnicao(mapa, wizard, progress);

                    if (found)
                        found = await MapaBaseSonda(mapa, wizard, progress);

                    if (!found)
                        _uiService.ShowMessage(MainWindowStrings.MapaBaseNotFoundDlgTitle, MainWindowStrings.MapaBaseNotFoundDlgMsg, MessageIcon.Warning);
                }
            }

            // The new map gets no file path and no read index. Setting MapaLido also re-queries
            // AtivarTempoRealCommand.
            FilePath = null;
            MapaLido = null;

            // Error verification is off only around UpdateMapaEfi and is switched back on right
            // after it.
            _verifyForErrors = false;
            UpdateMapaEfi(efi);
            _verifyForErrors = true;
        }

        private void OnNovoMapaProgress(int progress)
        {
            
        }

        private void OnNovoMapaFinish()
        {
            
        }

        private void OnNovoMapaError(Exception error)
        {

        }

        /// <summary>
        /// Returns true only when the base file exists and every copy finishes without an
        /// exception.
        /// </summary>
        private static async Task<bool> MapaBaseInjecao(EFI mapa, EFIWizard wizard, IProgress<int> progress)
        {
            var nivelVazaoInjetores = (Nivel)wizard.Context[EFIWizard.VazaoInjetoresContextKey];
            var tipoCombustivel = (TipoCombustivel)wizard.Context[EFIWizard.TipoCombustivelContextKey];
            var tipoMotor = mapa.ConfiguracoesInjecao.TipoInjecaoMotor;

            // Enum values appear by their ToString names, giving e.g.
            // "INJECAO_Bico-{nivel}_Comb-{comb}_Motor-Rotacional_Grad-{grad}" plus the extension.
            // The _Grad part is added only when the engine type is not Carburado.
            var baseFile = $"INJECAO_" +
                           $"Bico-{nivelVazaoInjetores}_" +
                           $"Comb-{tipoCombustivel}_" +
                           $"Motor-{tipoMotor}";
            if (tipoMotor != TipoInjecaoMotor.Carburado)
            {
                var grad = wizard.Context[EFIWizard.GraduacaoContextKey];
                baseFile += $"_Grad-{grad}";
            }
            baseFile += MapaEfiSemSenhaFileExtension;
            baseFile = GetBaseFile(baseFile);

            var mapBaseOpen = File.Exists(baseFile);
            
            if (mapBaseOpen)
            {
                try
                {
                    var mapaBasePre = await FileServiceFactory.Instance.FileService.GetAsync(baseFile, progress);

                    // Math.Min keeps indexing in range when the collections differ in size. With 3
                    // tables in the target and 2 in the base, only the first two are copied and
                    // the third keeps its defaults.
                    var tpsCount = Math.Min(mapa.MapaInjecaoTPSCollection.Count, mapaBasePre.MapaInjecaoTPSCollection.Count);
                    for (var i = 0; i < tpsCount; i++)
                    {
                        CopyMapa(mapaBasePre.MapaInjecaoTPSCollection[i], mapa.MapaInjecaoTPSCollection[i]);
                    }

                    var mapCount = Math.Min(mapa.MapaInjecaoMAPCollection.Count, mapaBasePre.MapaInjecaoMAPCollection.Count);
                    for (var i = 0; i < mapCount; i++)
                    {
                        CopyMapa(mapaBasePre.MapaInjecaoMAPCollection[i], mapa.MapaInjecaoMAPCollection[i]);
                    }

                    CopyMapa(mapaBasePre.MapaInjecaoTemperaturaMotor, mapa.MapaInjecaoTemperaturaMotor);
                    CopyMapa(mapaBasePre.MapaInjecaoTemperaturaAr, mapa.MapaInjecaoTemperaturaAr);

                    CopyMapa(mapaBasePre.CorrecaoInjecaoBateria, mapa.CorrecaoInjecaoBateria);
                    CopyMapa(mapaBasePre.CorrecaoInjecaoRPM, mapa.CorrecaoInjecaoRPM);

                    // A Carburado engine zeroes the TPS correction and copies the MAP correction
                    // from the base. Any other type zeroes the MAP correction and copies the TPS
                    // correction.
                    if (tipoMotor == TipoInjecaoMotor.Carburado)
                    {
                        foreach (var mapaTpsRpmItem in mapa.CorrecaoInjecaoTPS.AsGenericEnumerable())
                        {
                            foreach (var mapaTpsRpmCell in mapaTpsRpmItem.AsGenericEnumerable())
                            {
                                mapaTpsRpmCell.Data.Value = 0;
                            }
                        }

                        CopyMapa(mapaBasePre.CorrecaoInjecaoMAP, mapa.CorrecaoInjecaoMAP);
                    }
                    else
                    {
                        foreach (var mapaMapRpmItem in mapa.CorrecaoInjecaoMAP.AsGenericEnumerable())
                        {
                            foreach (var mapaMapRpmCell in mapaMapRpmItem.AsGenericEnumerable())
                            {
                                mapaMapRpmCell.Data.Value = 0;
                            }
                        }

                        CopyMapa(mapaBasePre.CorrecaoInjecaoTPS, mapa.CorrecaoInjecaoTPS);
                    }

                    // This runs after CorrecaoInjecaoRPM has been copied from the base, so it is
                    // the base correction that gets folded into the injection tables.
                    if (mapa.ConfiguracoesInjecao.TipoMapaInjecao == TipoMapa.Completo)
                        IncorporarCorrecaoRpm(mapa);

                    CopyInjecaoRapida(mapaBasePre, mapa);
                    CopyCorrecaoInjecaoAposPartida(mapaBasePre, mapa);
                }
                catch (Exception)
                {
                    // Copies made before the failure stay in mapa; they are not undone.
                    mapBaseOpen = false;
                }
            }

            return mapBaseOpen;
        }

        /// <summary>
        /// Leva a correção por rotação para dentro dos mapas de injeção e a zera: o mapa completo já tem a rotação nas linhas.
        /// </summary>
        private static void IncorporarCorrecaoRpm(EFI mapa)
        {
            // Row key of the first row. The simplified correction table has one row, so this is
            // its only key. First() throws if the table is empty.
            var rpmLinhaBase = mapa.CorrecaoInjecaoRPM.AsGenericEnumerable().First().Linha;

            foreach (var mapaTempoInjecao in mapa.MapaInjecaoMAPCollection)
            {
                foreach (var mapaMapRpmItem in mapaTempoInjecao.AsGenericEnumerable())
                {
                    foreach (var mapaMapRpmCell in mapaMapRpmItem.AsGenericEnumerable())
                    {
                        // Each injection cell's row RPM is used as the load key into the
                        // correction table. The default map builds both from the same RPM axis, so
                        // every row has a matching load.
                        var correcao = mapa.CorrecaoInjecaoRPM[rpmLinhaBase, mapaMapRpmCell.Linha].Porcentagem;

                        // Example: a tempo of 2.00 with a correction of 10 becomes 2.00 × (1 +
                        // 10/100) = 2.20; with -5 it becomes 1.90.
                        mapaMapRpmCell.Data.Tempo = mapaMapRpmCell.Data.Tempo * (1 + ((decimal)correcao / 100));
                    }
                }
            }

            foreach (var mapaTempoInjecao in mapa.MapaInjecaoTPSCollection)
            {
                foreach (var mapaMapRpmItem in mapaTempoInjecao.AsGenericEnumerable())
                {
                    foreach (var mapaMapRpmCell in mapaMapRpmItem.AsGenericEnumerable())
                    {
                        var correcao = mapa.CorrecaoInjecaoRPM[rpmLinhaBase, mapaMapRpmCell.Linha].Porcentagem;

                        mapaMapRpmCell.Data.Tempo = mapaMapRpmCell.Data.Tempo * (1 + ((decimal)correcao / 100));
                    }
                }
            }

            // Zeroing must come after both loops, because the multiplications read these values.
            // Zeroing first would make every factor 1 and leave the injection tables unchanged.
            foreach (var mapaMapRpmItem in mapa.CorrecaoInjecaoRPM.AsGenericEnumerable())
            {
                foreach (var mapaMapRpmCell in mapaMapRpmItem.AsGenericEnumerable())
                {
                    mapaMapRpmCell.Data.Value = 0;
                }
            }
        }

        private static async Task<bool> MapaBaseIgnicao(EFI mapa, EFIWizard wizard, IProgress<int> progress)
        {
            var tipoCombustivel = (TipoCombustivel)wizard.Context[EFIWizard.TipoCombustivelContextKey];
            var compressao = (Nivel)wizard.Context[EFIWizard.TaxaCompressaoMotorContextKey];

            // Gives e.g. "IGNICAO_Comb-{comb}_Comp-{compressao}" plus the extension.
            var baseFile = $"IGNICAO_" +
                           $"Comb-{tipoCombustivel}_" +
                           $"Comp-{compressao}";
            baseFile += MapaEfiSemSenhaFileExtension;
            baseFile = GetBaseFile(baseFile);

            var mapBaseOpen = File.Exists(baseFile);

            if (mapBaseOpen)
            {
                try
                {
                    var mapaBasePre = await FileServiceFactory.Instance.FileService.GetAsync(baseFile, progress);

                    // Only these five ignition tables come from the base; the rest of the ignition
                    // configuration stays as it was.
                    CopyMapa(mapaBasePre.MapaPontoRPM, mapa.MapaPontoRPM);
                    CopyMapa(mapaBasePre.MapaPontoMAP, mapa.MapaPontoMAP);
                    CopyMapa(mapaBasePre.MapaPontoTPS, mapa.MapaPontoTPS);
                    CopyMapa(mapaBasePre.MapaPontoTemperaturaMotor, mapa.MapaPontoTemperaturaMotor);
                    CopyMapa(mapaBasePre.MapaPontoTemperaturaAr, mapa.MapaPontoTemperaturaAr);
                }
                catch (Exception)
                {
                    mapBaseOpen = false;
                }
            }

            return mapBaseOpen;
        }

        private static async Task<bool> MapaBaseSonda(EFI mapa, EFIWizard wizard, IProgress<int> progress)
        {
            var baseFile = "SONDA_";
            var tipoCombustivel = (TipoCombustivel)wizard.Context[EFIWizard.TipoCombustivelContextKey];
            // Nenhuma is replaced by Rusca only for the file name; mapa.SensorSonda itself is not
            // changed.
            var sonda = mapa.SensorSonda.Choice == SensorSondaChoice.Nenhuma
                ? SensorSondaChoice.Rusca
                : mapa.SensorSonda.Choice;
            // Gives e.g. "SONDA_Sonda-Rusca_Correcao-MAP_Comb-{comb}" plus the extension for a
            // non-carbureted engine.
            var correcao = mapa.ConfiguracoesInjecao.TipoInjecaoMotor == TipoInjecaoMotor.Carburado ? "TPS" : "MAP";

            baseFile += $"Sonda-{sonda}_";
            baseFile += $"Correcao-{correcao}_";
            baseFile += $"Comb-{tipoCombustivel}";
            baseFile += MapaEfiSemSenhaFileExtension;
            baseFile = GetBaseFile(baseFile);

            var mapBaseOpen = File.Exists(baseFile);

            if (mapBaseOpen)
            {
                try
                {
                    var mapaBasePre = await FileServiceFactory.Instance.FileService.GetAsync(baseFile, progress);

                    // Only the sonda correction is taken from this base file.
                    CopyCorrecaoSonda(mapaBasePre, mapa);
                }
                catch (Exception)
                {
                    // Any load or copy exception makes the method report the base as not found.
                    mapBaseOpen = false;
                }
            }

            return mapBaseOpen;
        }

        #endregion // Public Properties
    }
}
