/*
 * Rebuilds the tuning screen's view-models around a newly loaded EFI model. It first derives four
 * axis scales (RPM, TPS, MAP and motor temperature) from the first row of the matching tables.
 * Then it fills each tab: configuration, ignition corrections, PWM bank maps, injection
 * corrections and complementary modules. Table view-models are created on the first call and
 * afterwards only get their Mapa swapped, while most other view-models are replaced on every call.
 * Finally it re-registers the configuration observers, runs their handlers once for the current
 * values, creates cross-tab property bridges, activates the tabs and refreshes command
 * availability.
 */
using System;
using System.Security;
using System.Windows;
using System.Linq;
using EFI_PRO.Model;
using EFI_PRO.Mapa;
using ALMETO.Core;
using Microsoft.Practices.Prism.ViewModel;
using EFI_PRO.ConfigInjecao;
using EFI_PRO.ConfigIgnicao;
using EFI_PRO.InjPartida;
using EFI_PRO.InjRapida;
using EFI_PRO.LimRotacao;
using UIInteractionService.Interfaces;
using Strings = EFI_PRO.Resources.Strings;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using ALMETO.Infrastructure.Models;
using Almeto.Mvvm;
using EFI_PRO.Common;
using static Almeto.Mvvm.PropertyBridgeFactory;

namespace EFI_PRO
{
    internal partial class AjusteContentViewModel : NotificationObject
    {
        /// <summary>
        /// CopyMapaEfi dereferences _escalaRpm, _escalaTps, _escalaMap, _escalaTemperatura and the
        /// bank tabs without null checks. It depends on these having been created or refreshed here
        /// first.
        /// </summary>
        private void OnMapaEfiChanged(EFI mapa)
		{
            AddHandlersToAllPropertyChanged();

            #region [Mapas]
            // Every scale stores its points in row 1, with the column key counting from 1. For
            // example, a four-cell table row becomes keys (1,1), (1,2), (1,3) and (1,4).
            var slotFixo = new IntegerField(1);
            int cursor = 0;

            #region [Mapa de Escala RPM para Injeção]
            IMapa<RPM, IntegerField, IntegerField> mapaEscalaRpm = new Mapa<RPM, IntegerField, IntegerField>();
            foreach (var item in mapa.CorrecaoInjecaoRPM.AsGenericEnumerable().First().AsGenericEnumerable())
            {
                // cursor is pre-incremented, so the first column key is 1, not 0. The value stored
                // is the cell's Carga from the model's first row.
                mapaEscalaRpm[slotFixo, new IntegerField(++cursor)] = item.Carga;
            }

            // On the first call a new EscalaRpm is built. Later calls keep the same instance and
            // only swap its ConfigInjecao and Mapa, so code holding the field keeps pointing at a
            // live scale.
            if (_escalaRpm == null)
            {
                _escalaRpm = new Mapa.EscalaRpm(mapa.ConfiguracoesInjecao, mapaEscalaRpm);
            }
            else
            {
                _escalaRpm.ConfigInjecao = mapa.ConfiguracoesInjecao;
                _escalaRpm.Mapa = mapaEscalaRpm;
            }

            // The first point of the axis is made non-editable. This runs after both the create
            // and the swap branch, so it applies to the map just assigned.
            _escalaRpm.Linhas[0][_escalaRpm.Colunas[0]].CanChangeValue = false;

            #endregion

            #region [Mapa de Escala TPS para Injeção]
            // cursor must restart at 0 for each scale; otherwise this scale's keys would continue
            // from the previous scale's last column.
            cursor = 0;
            IMapa<TPS, IntegerField, IntegerField> mapaEscalaTps = new Mapa<TPS, IntegerField, IntegerField>();
            foreach (var item in mapa.CorrecaoInjecaoTPS.AsGenericEnumerable().First().AsGenericEnumerable())
            {
                mapaEscalaTps[slotFixo, new IntegerField(++cursor)] = item.Carga;
            }
            if (_escalaTps == null)
            {
                // TPS uses the plain Escala<TPS>. Unlike the RPM and MAP scales, it is not given
                // the injection configuration.
                _escalaTps = new Mapa.Escala<TPS>(mapaEscalaTps);
            }
            else
            {
                _escalaTps.Mapa = mapaEscalaTps;
            }

            _escalaTps.Linhas[0][_escalaTps.Colunas[0]].CanChangeValue = false;
            #endregion

            #region [Mapa de Escala MAP para Injeção]
            cursor = 0;
            IMapa<MAP, IntegerField, IntegerField> mapaEscalaMAP = new Mapa<MAP, IntegerField, IntegerField>();
            // The MAP axis comes from bank 0 of the injection collection, so at least one bank
            // must exist.
            foreach (var item in mapa.MapaInjecaoMAPCollection[0].AsGenericEnumerable().First().AsGenericEnumerable())
            {
                mapaEscalaMAP[slotFixo, new IntegerField(++cursor)] = item.Carga;
            }
            if (_escalaMap == null)
            {
                _escalaMap = new Mapa.EscalaMAP(mapa.ConfiguracoesInjecao, mapaEscalaMAP);
            }
            else
            {
                // On reuse, the injection configuration is passed through SetConfiguracoesInjecao
                // before the new map is assigned.
                _escalaMap.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
                _escalaMap.Mapa = mapaEscalaMAP;
            }
            _escalaMap.Linhas[0][_escalaMap.Colunas[0]].CanChangeValue = false;

            #endregion

            #region [Mapa de Escala Temperatura para Injeção]
            cursor = 0;
            IMapa<Temperatura, IntegerField, IntegerField> mapaEscalaTemperatura = new Mapa<Temperatura, IntegerField, IntegerField>();
            foreach (var item in mapa.MapaInjecaoTemperaturaMotor.AsGenericEnumerable().First().AsGenericEnumerable())
            {
                mapaEscalaTemperatura[slotFixo, new IntegerField(++cursor)] = item.Carga;
            }

            // Created or swapped like the others. This scale gets no cell locked after the swap.
            if (_escalaTemperatura == null)
            {
                _escalaTemperatura = new Mapa.Escala<Temperatura>(mapaEscalaTemperatura);
            }
            else
            {
                _escalaTemperatura.Mapa = mapaEscalaTemperatura;
            }
            #endregion

            #endregion

            #region [Configurações]
            // A new configuration view-model is built on every call. The observer attached here is
            // bound to the new model's injection configuration and calls the parameterless
            // OnRotacaoMaximaChanged when RotacaoMaxima changes.
            ConfiguracoesItem.Content.ConfiguracoesInjecao = new ConfigInjecao.ConfiguracoesInjecaoViewModel(mapa.ConfiguracoesInjecao);
            _observerConfigInjecao = new PropertyObserver<ConfiguracoesInjecao>(mapa.ConfiguracoesInjecao);
            _observerConfigInjecao.RegisterHandler(n => n.RotacaoMaxima, n => OnRotacaoMaximaChanged());

            // The ignition configuration view-model also receives _uiService.
            ConfiguracoesItem.Content.ConfiguracoesIgnicao = new ConfigIgnicao.ConfiguracoesIgnicaoViewModel(mapa.ConfiguracoesIgnicao, _uiService);
            #endregion

            #region [Correções de Ponto]
            // Ignition correction maps follow a create-or-swap pattern: constructed on the first
            // call, afterwards the existing view-model keeps its identity and only its Mapa is
            // replaced.
            if (CorrecoesPontoItem.Content.MapaPontoRPM == null)
            {
                CorrecoesPontoItem.Content.MapaPontoRPM = new Mapa.MapaIgnicaoSimplificadoViewModel(mapa.MapaPontoRPM);
            }
            else
            {
                CorrecoesPontoItem.Content.MapaPontoRPM.Mapa = mapa.MapaPontoRPM;
            }

            // The quick-adjust bridges are added on every call, against whichever RPM view-model
            // the branch above left in place.
            AddIgnicaoAjusteRapidoBridges(CorrecoesPontoItem.Content.MapaPontoRPM);

            if (CorrecoesPontoItem.Content.MapaPontoMAP == null)
            {
                // ShowColumnHeadersUnits is set only when the view-model is constructed. A swap
                // keeps whatever value it already had.
                CorrecoesPontoItem.Content.MapaPontoMAP = new Mapa.MapaIgnicaoMapViewModel(mapa.MapaPontoMAP) { ShowColumnHeadersUnits = false };
            }
            else
            {
                CorrecoesPontoItem.Content.MapaPontoMAP.Mapa = mapa.MapaPontoMAP;
            }

            if (CorrecoesPontoItem.Content.MapaPontoTPS == null)
            {
                CorrecoesPontoItem.Content.MapaPontoTPS = new Mapa.MapaIgnicaoTpsViewModel(mapa.MapaPontoTPS) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesPontoItem.Content.MapaPontoTPS.Mapa = mapa.MapaPontoTPS;
            }

            if (CorrecoesPontoItem.Content.MapaPontoTemperaturaMotor == null)
            {
                // Motor and air temperature share one view-model type. Only the second constructor
                // argument differs: false here, true for air.
                CorrecoesPontoItem.Content.MapaPontoTemperaturaMotor = new Mapa.MapaIgnicaoTemperaturaViewModel(mapa.MapaPontoTemperaturaMotor, false) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesPontoItem.Content.MapaPontoTemperaturaMotor.Mapa = mapa.MapaPontoTemperaturaMotor;
            }

            if (CorrecoesPontoItem.Content.MapaPontoTemperaturaAr == null)
            {
                CorrecoesPontoItem.Content.MapaPontoTemperaturaAr = new Mapa.MapaIgnicaoTemperaturaViewModel(mapa.MapaPontoTemperaturaAr, true) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesPontoItem.Content.MapaPontoTemperaturaAr.Mapa = mapa.MapaPontoTemperaturaAr;
            }

            if (CorrecoesPontoItem.Content.MapaDefasagem == null)
            {
                CorrecoesPontoItem.Content.MapaDefasagem = new Mapa.MapaSimplificadoPontoViewModel(mapa.MapaDefasagem);
            }
            else
            {
                CorrecoesPontoItem.Content.MapaDefasagem.Mapa = mapa.MapaDefasagem;
            }

            CorrecoesPontoItem.Content.AjusteRapidoIgnicaoTotal = mapa.AjusteRapidoIgnicaoTotal;
            // These setters run after the create-or-swap branches, so both paths bind the RPM, MAP
            // and TPS ignition maps to the current model's injection configuration and rev
            // limiter.
            CorrecoesPontoItem.Content.MapaPontoRPM.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
            CorrecoesPontoItem.Content.MapaPontoRPM.SetLimitadorRotacao(mapa.LimitadorRotacao);
            CorrecoesPontoItem.Content.MapaPontoMAP.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
            CorrecoesPontoItem.Content.MapaPontoMAP.SetLimitadorRotacao(mapa.LimitadorRotacao);
            CorrecoesPontoItem.Content.MapaPontoTPS.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
            CorrecoesPontoItem.Content.MapaPontoTPS.SetLimitadorRotacao(mapa.LimitadorRotacao);
            #endregion

            #region [Mapa PWM TPS]
            // The PWM TPS view is rebuilt every call from bank index 1 with the flag set to true,
            // so the collection needs at least two banks. The bank tabs below pass false instead.
            MapaPwmTpsItem.Content = new Mapa.MapaInjecaoTpsViewModel(mapa.MapaInjecaoTPSCollection[1], true);
            cursor = 0;
            // Existing tabs are reused by index and missing ones are appended. For example, with
            // three tabs and four banks, tabs 0 to 2 get the new maps and a fourth is added
            // labelled with BancaSufixes[3]. Tabs past the model's bank count are left in place.
            while (cursor < mapa.MapaInjecaoTPSCollection.Count)
            {
                if (MapaInjecaoTPSCollectionItem.Content.Count > cursor)
                {
                    MapaInjecaoTPSCollectionItem.Content[cursor].Content.Mapa = mapa.MapaInjecaoTPSCollection[cursor];
                }
                else
                {
                    // BancaSufixes must have an entry for every bank index that needs a new tab.
                    MapaInjecaoTPSCollectionItem.Content.Add(new TabItemViewModel<Mapa.MapaInjecaoTpsViewModel>(null, Strings.MapaStrings.BancaLabel + " " + BancaSufixes[cursor], new Mapa.MapaInjecaoTpsViewModel(mapa.MapaInjecaoTPSCollection[cursor], false)));
                }

                // Runs for reused and newly added tabs alike, so every tab up to the bank count
                // points at the current configuration and rev limiter.
                MapaInjecaoTPSCollectionItem.Content[cursor].Content.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
                MapaInjecaoTPSCollectionItem.Content[cursor].Content.SetLimitadorRotacao(mapa.LimitadorRotacao);

                cursor += 1;
            }
            #endregion

            #region [Mapa PWM MAP]
            // The PWM MAP view is rebuilt from bank index 1 like the TPS one, and is given the
            // injection configuration straight away.
            MapaPwmMapItem.Content = new Mapa.MapaInjecaoMapViewModel(mapa.MapaInjecaoMAPCollection[1], true);
            MapaPwmMapItem.Content.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
            cursor = 0;
            // Same reuse-or-append loop as for the TPS banks, with the same BancaSufixes
            // requirement.
            while (cursor < mapa.MapaInjecaoMAPCollection.Count)
            {
                if (MapaInjecaoMAPCollectionItem.Content.Count > cursor)
                {
                    MapaInjecaoMAPCollectionItem.Content[cursor].Content.Mapa = mapa.MapaInjecaoMAPCollection[cursor];
                }
                else
                {
                    MapaInjecaoMAPCollectionItem.Content.Add(new TabItemViewModel<Mapa.MapaInjecaoMapViewModel>(null, Strings.MapaStrings.BancaLabel + " " + BancaSufixes[cursor], new Mapa.MapaInjecaoMapViewModel(mapa.MapaInjecaoMAPCollection[cursor], false)));
                }

                MapaInjecaoMAPCollectionItem.Content[cursor].Content.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
                MapaInjecaoMAPCollectionItem.Content[cursor].Content.SetLimitadorRotacao(mapa.LimitadorRotacao);

                cursor += 1;
            }
            #endregion

            #region [Correções de Injeção]

            // Injection correction maps use the same create-or-swap pattern as the ignition maps.
            if (CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaMotor == null)
            {
                CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaMotor = new Mapa.MapaCorrecaoTemperaturaViewModel(mapa.MapaInjecaoTemperaturaMotor, false) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaMotor.Mapa = mapa.MapaInjecaoTemperaturaMotor;
            }

            if (CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaAr == null)
            {
                CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaAr = new Mapa.MapaCorrecaoTemperaturaViewModel(mapa.MapaInjecaoTemperaturaAr, true) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaAr.Mapa = mapa.MapaInjecaoTemperaturaAr;
            }

            if (CorrecoesInjecaoItem.Content.CorrecaoInjecaoRPM == null)
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoRPM = new Mapa.MapaCorrecaoRpmViewModel(mapa.CorrecaoInjecaoRPM);
            }
            else
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoRPM.Mapa = mapa.CorrecaoInjecaoRPM;
            }

            if (CorrecoesInjecaoItem.Content.CorrecaoInjecaoBateria == null)
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoBateria = new Mapa.MapaCorrecaoBateriaViewModel(mapa.CorrecaoInjecaoBateria) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoBateria.Mapa = mapa.CorrecaoInjecaoBateria;
            }

            // For the TPS and MAP corrections, the wrapping item must already exist; only its
            // Content is created or swapped.
            if (CorrecoesInjecaoItem.Content.CorrecaoInjecaoTPS.Content == null)
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoTPS.Content = new Mapa.MapaCorrecaoTpsViewModel(mapa.CorrecaoInjecaoTPS) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoTPS.Content.Mapa = mapa.CorrecaoInjecaoTPS;
            }

            if (CorrecoesInjecaoItem.Content.CorrecaoInjecaoMAP.Content == null)
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoMAP.Content = new Mapa.MapaCorrecaoMapViewModel(mapa.CorrecaoInjecaoMAP) { ShowColumnHeadersUnits = true };
            }
            else
            {
                CorrecoesInjecaoItem.Content.CorrecaoInjecaoMAP.Content.Mapa = mapa.CorrecaoInjecaoMAP;
            }
            // The configuration is set after the branch so both paths get it. The RPM correction
            // below also receives the rev limiter.
            CorrecoesInjecaoItem.Content.CorrecaoInjecaoMAP.Content.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);

            CorrecoesInjecaoItem.Content.CorrecaoInjecaoRPM.SetConfiguracoesInjecao(mapa.ConfiguracoesInjecao);
            CorrecoesInjecaoItem.Content.CorrecaoInjecaoRPM.SetLimitadorRotacao(mapa.LimitadorRotacao);
            // Quick injection and quick adjustment view-models are replaced on every call, and
            // quick injection also receives the injection configuration.
            CorrecoesInjecaoItem.Content.InjecaoRapida = new InjRapida.InjecaoRapidaViewModel(mapa.InjecaoRapida, mapa.ConfiguracoesInjecao);
            CorrecoesInjecaoItem.Content.AjusteRapido = new AjRapidoInjecao.AjusteRapidoInjecaoViewModel(mapa.AjusteRapidoInjecao);
            #endregion

            #region [Correções]

            CorrecoesInjecaoItem.Content.CorrecaoInjecaoAposPartida = new Common.ModelViewModel<CorrecaoInjecaoAposPartida>(mapa.CorrecaoInjecaoAposPartida);
            // The lambda probe correction is given the probe sensor model alongside its own.
            CorrecoesInjecaoItem.Content.CorrecaoSonda = new CorrSonda.CorrecaoSondaViewModel(mapa.CorrecaoSonda, mapa.SensorSonda);

            #endregion

            #region [Complementares]

            // All complementary module view-models are replaced on every call, each wrapping the
            // matching part of the new model.
            ComplementaresItem.Content.Eletroventilador = new ControleEletroventilador.EletroventiladorViewModel(mapa.Eletroventilador);
            ComplementaresItem.Content.CorteDesaceleracao = new CorteDesc.CorteDesaceleracaoViewModel(mapa.CorteDesaceleracao);
            ComplementaresItem.Content.CheckControl = new Alertas.CheckControlViewModel(mapa.CheckControl);
            ComplementaresItem.Content.LimitadorRotacao = new LimRotacao.LimitadorRotacaoViewModel(mapa.LimitadorRotacao);
            // MaximoRotacaoFinalControle is seeded from RotacaoMaxima only at construction.
            ComplementaresItem.Content.CorteArrancada = new Arrancada.CorteArrancadaViewModel(mapa.CorteArrancada) { ModelObject = { MaximoRotacaoFinalControle = mapa.ConfiguracoesInjecao.RotacaoMaxima } };
            ComplementaresItem.Content.AntiLag = new ControleAntiLag.AntiLagViewModel(mapa.AntiLag);
            ComplementaresItem.Content.Nitro = new Common.ModelViewModel<Nitro>(mapa.Nitro);
            ComplementaresItem.Content.Booster = new ControleBooster.BoosterViewModel(mapa.Booster);
            ComplementaresItem.Content.ComandoVariavel = new ComandoVar.ComandoVariavelViewModel(mapa.ComandoVariavel);
            // Must come after ComandoVariavel is assigned, because it takes the instance just
            // placed in ComplementaresItem.Content.
            ComplementaresItem.Content.MarchaLenta = new ControleMarchaLenta.MarchaLentaViewModel(mapa.ControleMarchaLenta) { ComandoVariavel = ComplementaresItem.Content.ComandoVariavel };
            ComplementaresItem.Content.ControleTracaoPonto = new ControleTracao.ControleTracaoPontoViewModel(mapa.ControleTracaoPonto);
            ComplementaresItem.Content.CorteAquecimento = new Common.ModelViewModel<CorteAquecimento>(mapa.CorteAquecimento);
            ComplementaresItem.Content.SensorSonda = new Sensores.SensorSondaViewModel(mapa.SensorSonda);
            ComplementaresItem.Content.SensorTemperaturaMotor = new Sensores.SensorTemperaturaViewModel(mapa.SensorTemperaturaMotor);
            ComplementaresItem.Content.SensorTemperaturaAr = new Sensores.SensorTemperaturaViewModel(mapa.SensorTemperaturaAr);
            // The three external sensor view-models also receive _uiService.
            ComplementaresItem.Content.SensorExterno1 = new Sensores.SensorExterno1ViewModel(_uiService, mapa.SensorExterno1);
            ComplementaresItem.Content.SensorExterno2 = new Sensores.SensorExterno2ViewModel(_uiService, mapa.SensorExterno2);
            ComplementaresItem.Content.SensorExterno3 = new Sensores.SensorExterno3ViewModel(_uiService, mapa.SensorExterno3);
            ComplementaresItem.Content.InjecaoPartida = new InjPartida.InjecaoPartidaViewModel(mapa.InjecaoPartida);
            ComplementaresItem.Content.PainelCan = new PainelCan.PainelCanViewModel(mapa.PainelCan);

            #endregion

            #region[Observers e Bridges]
            // Handlers on the previous model's observer are cleared before it is replaced, so the
            // old configuration stops calling these handlers.
            _configuracoesInjecaoObserver?.ClearHandlers();
            _configuracoesInjecaoObserver = new PropertyObserver<ConfiguracoesInjecao>(mapa.ConfiguracoesInjecao);
            _configuracoesInjecaoObserver.RegisterHandler(n => n.TipoInjecaoMotor, OnTipoInjecaoMotorChanged);
            _configuracoesInjecaoObserver.RegisterHandler(n => n.RotacaoMaxima, OnRotacaoMaximaChanged);
            _configuracoesInjecaoObserver.RegisterHandler(n => n.ModoInjecao, OnModoInjecaoChanged);
            _configuracoesInjecaoObserver.RegisterHandler(n => n.TipoMapaInjecao, OnTipoMapaInjecaoChanged);
            _configuracoesInjecaoObserver.RegisterHandler(n => n.TipoBancoInjetores, OnTipoBancoInjetoresChanged);
            _configuracoesInjecaoObserver.RegisterHandler(n => n.SaidaBanca3, OnSaidaBanca3Changed);
            _configuracoesInjecaoObserver.RegisterHandler(n => n.DeadTimeInjetores, OnDeadTimeInjetoresChanged);
            // The handlers are called directly once so the current values take effect without
            // waiting for a change. OnTipoMapaInjecaoChanged and OnNumeroCilindrosChanged are only
            // registered here, not called.
            OnTipoInjecaoMotorChanged(mapa.ConfiguracoesInjecao);
            OnRotacaoMaximaChanged(mapa.ConfiguracoesInjecao);
            OnModoInjecaoChanged(mapa.ConfiguracoesInjecao);
            OnTipoBancoInjetoresChanged(mapa.ConfiguracoesInjecao);
            OnSaidaBanca3Changed(mapa.ConfiguracoesInjecao);
            OnDeadTimeInjetoresChanged(mapa.ConfiguracoesInjecao);

            _configuracoesIgnicaoObserver?.ClearHandlers();
            _configuracoesIgnicaoObserver = new PropertyObserver<ConfiguracoesIgnicao>(mapa.ConfiguracoesIgnicao);
            _configuracoesIgnicaoObserver.RegisterHandler(n => n.NumeroCilindros, OnNumeroCilindrosChanged);
            _configuracoesIgnicaoObserver.RegisterHandler(n => n.TipoMotor, OnTipoMotorChanged);
            // Only OnTipoMotorChanged is called directly among the ignition handlers.
            OnTipoMotorChanged(mapa.ConfiguracoesIgnicao);

            // The bridge fields are overwritten on every call. Their sources read through
            // ConfiguracoesItem.Content.ConfiguracoesInjecao.ModelObject, the view-model built in
            // the configuration section, so they must be created after it. This one ties the
            // booster's IsEnabled to SaidaBanca3 being Booster.
            _boosterIsEnabledPropertyBridge = CreatePropertyBridge(this, () => ComplementaresItem.Content.Booster.IsEnabled,
                () => ConfiguracoesItem.Content.ConfiguracoesInjecao.ModelObject.SaidaBanca3 == SaidaBanca3.Booster, true);
            // The lambda probe correction's engine injection type and maximum turbo pressure
            // follow the injection configuration through the next two bridges.
            _correcaoSondaTipoInjecaoMotorPropertyBridge = CreatePropertyBridge(
                this,
                () => CorrecoesInjecaoItem.Content.CorrecaoSonda.TipoInjecaoMotor,
                () => ConfiguracoesItem.Content.ConfiguracoesInjecao.ModelObject.TipoInjecaoMotor, 
                true);
            _correcaoSondaPressaoMaximaTurboPropertyBridge = CreatePropertyBridge(
                this,
                () => CorrecoesInjecaoItem.Content.CorrecaoSonda.PressaoMaximaTurbo,
                () => ConfiguracoesItem.Content.ConfiguracoesInjecao.ModelObject.PressaoMaximaTurbo, 
                true);
            #endregion

            // The tabs are activated only after all their content has been filled.
            ConfiguracoesItem.IsActivated = true;
            CorrecoesPontoItem.IsActivated = true;
            MapaInjecaoTPSCollectionItem.IsActivated = true;
            MapaInjecaoMAPCollectionItem.IsActivated = true;
            CorrecoesInjecaoItem.IsActivated = true;
            ComplementaresItem.IsActivated = true;

            // Command availability is refreshed now that a map is loaded. Three commands use
            // InvalidateCanExecute and two use RaiseCanExecuteChanged.
            SaveCommand.InvalidateCanExecute();
            SaveAsCommand.InvalidateCanExecute();
            EnviarMapaCommand.InvalidateCanExecute();
            TrocarMapaAtivoCommand.RaiseCanExecuteChanged();
            AtivarTempoRealCommand.RaiseCanExecuteChanged();
            // IsTraceEnabled is raised for bindings and also copied into the datalogger
            // view-model.
            RaisePropertyChanged(() => IsTraceEnabled);
            DataloggerItem.Content.IsTraceEnabled = IsTraceEnabled;
        }
    }
}
