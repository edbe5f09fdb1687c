/*
 * Wires the in-memory EFI calibration model to live updates. AtivarTempoReal attaches a
 * PropertyObserver to table cells, axis headers and settings objects in the model. For each
 * watched property it registers a handler that calls OnPropertyChanged with the changed object, a
 * field name string, the caller's tempoRealRequest delegate, a converter producing the value to
 * hand on and, for table cells or stages, one or two positions. Most converters go through
 * EFIProtocol Coerce...Back methods; the composite fields Configuracoes, Configuracoes2 and
 * Configuracoes3 are rebuilt from several model properties whenever any observed input changes.
 * Every observer is appended to the class's shared _observers list, and tempoRealRequest is only
 * used inside handlers, never directly here.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using EFI_PRO.Services.Helpers;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using Microsoft.Practices.Prism.ViewModel;

namespace EFI_PRO.Services.DeviceEFI
{
    internal partial class USBDeviceEFIService : NotificationObject, IDeviceEFIService
    {
        #region Tempo real

        /// <summary>
        /// Builds and registers the full set of observers for one model. The model must be fully
        /// built before the call: MapaInjecaoTPSCollection and MapaInjecaoMAPCollection are indexed
        /// up to [2], Eletroventilador.Estagios up to [1] and Booster.Estagios up to [2], and the
        /// first rows of several maps are read with First(). Each call appends a new set of
        /// observers to _observers and removes none, so calling it twice for the same model
        /// registers every handler twice. Every lambda captures mapaEFI and tempoRealRequest, so
        /// both stay referenced as long as the observers do.
        /// </summary>
        public void AtivarTempoReal(EFI_PRO.Model.EFI mapaEFI,
            Func<string, object, TempoRealRequestResponse> tempoRealRequest)
        {
            // Mapas da injecao
            foreach (var injecao1 in mapaEFI.MapaInjecaoTPSCollection[0].AsGenericEnumerable())
            {
                // Each injection row's header object (Linha) is observed on its own, not as part
                // of a cell. GetIndexOf is evaluated inside the handler, so the position is
                // computed when Rotacoes changes, not when the handler is registered.
                var observerInjRpm = new PropertyObserver<RPM>(injecao1.Linha);
                // The row-header value is handed on as m.Rotacoes with no EFIProtocol conversion,
                // unlike the load axes below, which all pass through a Coerce...Back call. Only
                // the first TPS map is observed for this field; headers of maps [1] and [2] have
                // no handler here.
                observerInjRpm.RegisterHandler(n => n.Rotacoes, n => OnPropertyChanged(n, "EscalaRotacao",
                    tempoRealRequest, m => m.Rotacoes, GetIndexOf(mapaEFI.MapaInjecaoTPSCollection[0], n)));
                // Keeping the observer in _observers keeps a reference to it after this method
                // returns; a local alone would leave nothing here holding it.
                _observers.Add(observerInjRpm);
            }

            // The load axis is read from the cells of the first row only, so each column's Carga
            // object is observed once rather than once per row. First() throws if the first TPS
            // map has no rows.
            foreach (var celula in mapaEFI.MapaInjecaoTPSCollection[0].AsGenericEnumerable().First().AsGenericEnumerable())
            {
                // Each cell's Carga holds the TPS axis value for that column; the observer watches
                // that object, not the cell itself.
                var observerInjTps = new PropertyObserver<TPS>(celula.Carga);
                // The changed percentage goes through EFIProtocol.CoerceTpsBack before being
                // handed on, and the position is searched in the first row, which is where the
                // observed Carga objects came from.
                observerInjTps.RegisterHandler(n => n.Porcentagem,
                    n => OnPropertyChanged(n, "EscalaTPS", tempoRealRequest,
                        m => EFIProtocol.CoerceTpsBack(m.Porcentagem),
                        GetIndexOf(mapaEFI.MapaInjecaoTPSCollection[0].AsGenericEnumerable().First(), n))
                );
                // One observer per column of the first row is stored, so the number added here
                // equals that row's length.
                _observers.Add(observerInjTps);
            }

            // Same pattern as the TPS axis, over the first row of the first MAP injection map;
            // First() throws if that map has no rows.
            foreach (var celula in mapaEFI.MapaInjecaoMAPCollection[0].AsGenericEnumerable().First().AsGenericEnumerable())
            {
                var observerInjMap = new PropertyObserver<MAP>(celula.Carga);
                // Pressao is converted with EFIProtocol.CoerceMapBack and located by GetIndexOf
                // within the same first row the Carga objects were taken from.
                observerInjMap.RegisterHandler(n => n.Pressao,
                    n => OnPropertyChanged(n, "EscalaMAP", tempoRealRequest,
                        m => EFIProtocol.CoerceMapBack(m.Pressao),
                        GetIndexOf(mapaEFI.MapaInjecaoMAPCollection[0].AsGenericEnumerable().First(), n))
                );
                _observers.Add(observerInjMap);
            }

            // MapaInjecaoTemperaturaAr is not indexed like the TPS and MAP collections; it is read
            // directly and its first row supplies the temperature axis for field
            // "EscalaTemperatura".
            foreach (var celula in mapaEFI.MapaInjecaoTemperaturaAr.AsGenericEnumerable().First().AsGenericEnumerable())
            {
                var observerInjTempAr = new PropertyObserver<Temperatura>(celula.Carga);
                // Graus is converted with EFIProtocol.CoerceTemperaturaBack; the same converter is
                // used later for the fan stage and hot-start temperatures.
                observerInjTempAr.RegisterHandler(n => n.Graus,
                    n => OnPropertyChanged(n, "EscalaTemperatura", tempoRealRequest,
                        m => EFIProtocol.CoerceTemperaturaBack(m.Graus),
                        GetIndexOf(mapaEFI.MapaInjecaoTemperaturaAr.AsGenericEnumerable().First(), n))
                );
                _observers.Add(observerInjTempAr);
            }

            // Tabelas de ponto
            foreach (var pontoRpm in mapaEFI.MapaPontoRPM.AsGenericEnumerable())
            {
                // Ignition tables are walked row by row and cell by cell, so every cell of every
                // row gets its own observer on its Data object.
                foreach (var celula in pontoRpm.AsGenericEnumerable())
                {
                    // The observed object is celula.Data, so a change to Ponto inside that object
                    // triggers the handler; replacing celula.Data with a new object would not be
                    // seen by this observer.
                    var observerPtRpm = new PropertyObserver<OperablePontoIgnicao>(celula.Data);
                    // Only one position is passed: the location of the changed object within its
                    // own row, found by GetIndexOf(pontoRpm, n). No row index is passed, in
                    // contrast to the injection maps further down, which pass two. The foreach
                    // variable pontoRpm is a fresh variable per iteration in current C#, so each
                    // handler searches its own row.
                    observerPtRpm.RegisterHandler(n => n.Ponto,
                        n =>
                            OnPropertyChanged(n, "PontoRPM", tempoRealRequest,
                                m => EFIProtocol.CoercePontoIgnicaoBack(m.Ponto),
                                GetIndexOf(pontoRpm, n))
                        );
                    // One observer per cell of the MapaPontoRPM table is stored here.
                    _observers.Add(observerPtRpm);
                }
            }

            // Same nested walk and single-index scheme as the RPM ignition table, sent under field
            // "PontoMAP".
            foreach (var pontoMAP in mapaEFI.MapaPontoMAP.AsGenericEnumerable())
            {
                foreach (var celula in pontoMAP.AsGenericEnumerable())
                {
                    var observerPtMap = new PropertyObserver<OperablePontoIgnicao>(celula.Data);
                    // Ponto is converted with EFIProtocol.CoercePontoIgnicaoBack, the converter
                    // shared by every ignition-table handler and by the other ignition advance
                    // values later in this method.
                    observerPtMap.RegisterHandler(n => n.Ponto,
                        n =>
                            OnPropertyChanged(n, "PontoMAP", tempoRealRequest,
                                m => EFIProtocol.CoercePontoIgnicaoBack(m.Ponto),
                                GetIndexOf(pontoMAP, n))
                        );
                    _observers.Add(observerPtMap);
                }
            }

            // Same nested walk for the engine-temperature ignition table, field
            // "PontoTemperaturaMotor".
            foreach (var pontoTempMotor in mapaEFI.MapaPontoTemperaturaMotor.AsGenericEnumerable())
            {
                foreach (var celula in pontoTempMotor.AsGenericEnumerable())
                {
                    var observerPtTemp = new PropertyObserver<OperablePontoIgnicao>(celula.Data);
                    // As with the other ignition tables, only the position inside the row
                    // pontoTempMotor reaches OnPropertyChanged.
                    observerPtTemp.RegisterHandler(n => n.Ponto,
                        n =>
                            OnPropertyChanged(n, "PontoTemperaturaMotor", tempoRealRequest,
                                m => EFIProtocol.CoercePontoIgnicaoBack(m.Ponto),
                                GetIndexOf(pontoTempMotor, n))
                        );
                    _observers.Add(observerPtTemp);
                }
            }

            // Same nested walk for the air-temperature ignition table, field "PontoTemperaturaAr";
            // the local name observerPtTemp repeats the previous block's name but each is scoped
            // to its own loop body.
            foreach (var pontoTempAr in mapaEFI.MapaPontoTemperaturaAr.AsGenericEnumerable())
            {
                foreach (var celula in pontoTempAr.AsGenericEnumerable())
                {
                    var observerPtTemp = new PropertyObserver<OperablePontoIgnicao>(celula.Data);
                    // Position is again found within the current row pontoTempAr at the time of
                    // the change.
                    observerPtTemp.RegisterHandler(n => n.Ponto,
                        n =>
                            OnPropertyChanged(n, "PontoTemperaturaAr", tempoRealRequest,
                                m => EFIProtocol.CoercePontoIgnicaoBack(m.Ponto),
                                GetIndexOf(pontoTempAr, n))
                        );
                    _observers.Add(observerPtTemp);
                }
            }

            // Same nested walk for the TPS ignition table, field "PontoTPS".
            foreach (var pontoTps in mapaEFI.MapaPontoTPS.AsGenericEnumerable())
            {
                foreach (var celula in pontoTps.AsGenericEnumerable())
                {
                    var observerPtTps = new PropertyObserver<OperablePontoIgnicao>(celula.Data);
                    // Converter and single-index scheme match the other four ignition tables, so
                    // all five are handled identically apart from source table and field name.
                    observerPtTps.RegisterHandler(n => n.Ponto,
                        n =>
                            OnPropertyChanged(n, "PontoTPS", tempoRealRequest,
                                m => EFIProtocol.CoercePontoIgnicaoBack(m.Ponto),
                                GetIndexOf(pontoTps, n))
                        );
                    _observers.Add(observerPtTps);
                }
            }

            // Injecao
            foreach (var injecao1 in mapaEFI.MapaInjecaoTPSCollection[0].AsGenericEnumerable())
            {
                // Injection time cells get two positions: the row within the map and the cell
                // within the row. For example, a change to the third cell of the second row of map
                // [0] would pass the results of GetIndexOf for the row and for the cell, both
                // computed at the time of the change.
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    // The observed object is the cell's Data, of type AlternableTempoInjecao, and
                    // only its Tempo property is watched.
                    var observerInjTps = new PropertyObserver<AlternableTempoInjecao>(celula.Data);

                    // Tempo is converted with EFIProtocol.CoerceTempoInjecaoBack. The first index
                    // locates injecao1 in MapaInjecaoTPSCollection[0]; the second locates the
                    // changed Data object in that row. The field name's suffix 1 corresponds to
                    // collection index [0].
                    observerInjTps.RegisterHandler(n => n.Tempo,
                        n => OnPropertyChanged(n, "InjecaoTPS1", tempoRealRequest,
                            m => EFIProtocol.CoerceTempoInjecaoBack(m.Tempo),
                            GetIndexOf(mapaEFI.MapaInjecaoTPSCollection[0], injecao1),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjTps);
                }
            }

            // Second TPS injection map, index [1], reported under "InjecaoTPS2"; the collection
            // must have at least two elements.
            foreach (var injecao1 in mapaEFI.MapaInjecaoTPSCollection[1].AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjTps = new PropertyObserver<AlternableTempoInjecao>(celula.Data);

                    // The row is located in MapaInjecaoTPSCollection[1], matching the map the loop
                    // walks, so positions stay relative to that map.
                    observerInjTps.RegisterHandler(n => n.Tempo,
                        n => OnPropertyChanged(n, "InjecaoTPS2", tempoRealRequest,
                            m => EFIProtocol.CoerceTempoInjecaoBack(m.Tempo),
                            GetIndexOf(mapaEFI.MapaInjecaoTPSCollection[1], injecao1),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjTps);
                }
            }

            // Third TPS injection map, index [2], reported under "InjecaoTPS3"; the collection
            // must have at least three elements.
            foreach (var injecao1 in mapaEFI.MapaInjecaoTPSCollection[2].AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjTps = new PropertyObserver<AlternableTempoInjecao>(celula.Data);

                    // Same two-index scheme, with the row searched in MapaInjecaoTPSCollection[2].
                    observerInjTps.RegisterHandler(n => n.Tempo,
                        n => OnPropertyChanged(n, "InjecaoTPS3", tempoRealRequest,
                            m => EFIProtocol.CoerceTempoInjecaoBack(m.Tempo),
                            GetIndexOf(mapaEFI.MapaInjecaoTPSCollection[2], injecao1),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjTps);
                }
            }

            // The MAP injection maps repeat the TPS pattern: collection indices [0], [1] and [2]
            // map to field names "InjecaoMAP1", "InjecaoMAP2" and "InjecaoMAP3".
            foreach (var injecao1 in mapaEFI.MapaInjecaoMAPCollection[0].AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjMap = new PropertyObserver<AlternableTempoInjecao>(celula.Data);

                    // Row and cell positions are taken within MapaInjecaoMAPCollection[0], the map
                    // being walked.
                    observerInjMap.RegisterHandler(n => n.Tempo,
                        n => OnPropertyChanged(n, "InjecaoMAP1", tempoRealRequest,
                            m => EFIProtocol.CoerceTempoInjecaoBack(m.Tempo),
                            GetIndexOf(mapaEFI.MapaInjecaoMAPCollection[0], injecao1),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjMap);
                }
            }

            // Second MAP injection map, index [1].
            foreach (var injecao1 in mapaEFI.MapaInjecaoMAPCollection[1].AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjMap = new PropertyObserver<AlternableTempoInjecao>(celula.Data);

                    // Positions are relative to MapaInjecaoMAPCollection[1].
                    observerInjMap.RegisterHandler(n => n.Tempo,
                        n => OnPropertyChanged(n, "InjecaoMAP2", tempoRealRequest,
                            m => EFIProtocol.CoerceTempoInjecaoBack(m.Tempo),
                            GetIndexOf(mapaEFI.MapaInjecaoMAPCollection[1], injecao1),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjMap);
                }
            }

            // Third MAP injection map, index [2]; the collection must have at least three
            // elements.
            foreach (var injecao1 in mapaEFI.MapaInjecaoMAPCollection[2].AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjMap = new PropertyObserver<AlternableTempoInjecao>(celula.Data);

                    // Positions are relative to MapaInjecaoMAPCollection[2].
                    observerInjMap.RegisterHandler(n => n.Tempo,
                        n => OnPropertyChanged(n, "InjecaoMAP3", tempoRealRequest,
                            m => EFIProtocol.CoerceTempoInjecaoBack(m.Tempo),
                            GetIndexOf(mapaEFI.MapaInjecaoMAPCollection[2], injecao1),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjMap);
                }
            }

            // Correction tables hold OperableCorrecao data and pass a single index: the cell's
            // position within its row, as the ignition tables do.
            foreach (var injecao1 in mapaEFI.MapaInjecaoTemperaturaMotor.AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjTemperatura = new PropertyObserver<OperableCorrecao>(celula.Data);
                    // Porcentagem is converted with EFIProtocol.CoercePorcentagemBack, the
                    // converter shared by all four percentage correction tables in this method.
                    observerInjTemperatura.RegisterHandler(n => n.Porcentagem,
                        n => OnPropertyChanged(n, "InjecaoTemperaturaMotor", tempoRealRequest,
                            m => EFIProtocol.CoercePorcentagemBack(m.Porcentagem),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjTemperatura);
                }
            }

            // The cells of MapaInjecaoTemperaturaAr are observed here for their Porcentagem, while
            // its first row's Carga objects were observed earlier for the axis; both observers
            // coexist for that row.
            foreach (var injecao1 in mapaEFI.MapaInjecaoTemperaturaAr.AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjTemperaturaAr = new PropertyObserver<OperableCorrecao>(celula.Data);
                    // Field "InjecaoTemperaturaAr" carries the cell's position within its row
                    // only.
                    observerInjTemperaturaAr.RegisterHandler(n => n.Porcentagem,
                        n => OnPropertyChanged(n, "InjecaoTemperaturaAr", tempoRealRequest,
                            m => EFIProtocol.CoercePorcentagemBack(m.Porcentagem),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjTemperaturaAr);
                }
            }

            // RPM correction table, field "InjecaoRPM", same single-index scheme.
            foreach (var injecao1 in mapaEFI.CorrecaoInjecaoRPM.AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjRpm = new PropertyObserver<OperableCorrecao>(celula.Data);
                    observerInjRpm.RegisterHandler(n => n.Porcentagem,
                        n => OnPropertyChanged(n, "InjecaoRPM", tempoRealRequest,
                            m => EFIProtocol.CoercePorcentagemBack(m.Porcentagem),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjRpm);
                }
            }

            // Battery correction differs from the other correction tables: its Data is
            // OperableCorrecaoBateria and the watched property is Tempo rather than Porcentagem.
            foreach (var injecao1 in mapaEFI.CorrecaoInjecaoBateria.AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjBateria = new PropertyObserver<OperableCorrecaoBateria>(celula.Data);
                    // Tempo goes through EFIProtocol.CoerceCorrecaoBateriaBack, a converter used
                    // nowhere else in this method.
                    observerInjBateria.RegisterHandler(n => n.Tempo,
                        n => OnPropertyChanged(n, "InjecaoBateria", tempoRealRequest,
                            m => EFIProtocol.CoerceCorrecaoBateriaBack(m.Tempo),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjBateria);
                }
            }

            // TPS correction table, field "InjecaoCorrecaoTPS", using the shared percentage
            // converter.
            foreach (var injecao1 in mapaEFI.CorrecaoInjecaoTPS.AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjTps = new PropertyObserver<OperableCorrecao>(celula.Data);
                    observerInjTps.RegisterHandler(n => n.Porcentagem,
                        n => OnPropertyChanged(n, "InjecaoCorrecaoTPS", tempoRealRequest,
                            m => EFIProtocol.CoercePorcentagemBack(m.Porcentagem),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjTps);
                }
            }

            // MAP correction table, field "InjecaoCorrecaoMAP", using the shared percentage
            // converter.
            foreach (var injecao1 in mapaEFI.CorrecaoInjecaoMAP.AsGenericEnumerable())
            {
                foreach (var celula in injecao1.AsGenericEnumerable())
                {
                    var observerInjMap = new PropertyObserver<OperableCorrecao>(celula.Data);
                    observerInjMap.RegisterHandler(n => n.Porcentagem,
                        n => OnPropertyChanged(n, "InjecaoCorrecaoMAP", tempoRealRequest,
                            m => EFIProtocol.CoercePorcentagemBack(m.Porcentagem),
                            GetIndexOf(injecao1, n))
                        );
                    _observers.Add(observerInjMap);
                }
            }


            // Eletroventilador
            var observerPtTempLiga = new PropertyObserver<Temperatura>(mapaEFI.Eletroventilador.Estagios[0].TemperaturaAtivacao);
            // Fan stages are observed through their Temperatura objects, so only a change to Graus
            // inside TemperaturaAtivacao triggers this handler. No index is passed; the stage is
            // encoded in the field name instead.
            observerPtTempLiga.RegisterHandler(n => n.Graus,
                n => OnPropertyChanged(n, "VentiladorLigar",
                    tempoRealRequest, m => EFIProtocol.CoerceTemperaturaBack(m.Graus))
                );
            _observers.Add(observerPtTempLiga);

            // Deactivation temperature of stage [0] uses the same converter as activation.
            var observerPtTempDeslig =
                new PropertyObserver<Temperatura>(mapaEFI.Eletroventilador.Estagios[0].TemperaturaDesativacao);
            observerPtTempDeslig.RegisterHandler(n => n.Graus,
                n => OnPropertyChanged(n, "VentiladorDesligar",
                    tempoRealRequest, m => EFIProtocol.CoerceTemperaturaBack(m.Graus))
                );
            _observers.Add(observerPtTempDeslig);

            // Stage [1] repeats stage [0] under field names with a 2 in them; Estagios must have
            // at least two elements.
            var observerPtTempLiga2 =
                new PropertyObserver<Temperatura>(mapaEFI.Eletroventilador.Estagios[1].TemperaturaAtivacao);
            observerPtTempLiga2.RegisterHandler(n => n.Graus,
                n => OnPropertyChanged(n, "Ventilador2Ligar",
                    tempoRealRequest, m => EFIProtocol.CoerceTemperaturaBack(m.Graus))
                );
            _observers.Add(observerPtTempLiga2);

            // Deactivation temperature of stage [1], field "Ventilador2Desligar".
            var observerPtTempDeslig2 =
                new PropertyObserver<Temperatura>(mapaEFI.Eletroventilador.Estagios[1].TemperaturaDesativacao);
            observerPtTempDeslig2.RegisterHandler(n => n.Graus,
                n => OnPropertyChanged(n, "Ventilador2Desligar",
                    tempoRealRequest, m => EFIProtocol.CoerceTemperaturaBack(m.Graus))
                );
            _observers.Add(observerPtTempDeslig2);

            // This observer watches the fan object itself rather than a stage, and hands on
            // Enriquecimento without conversion.
            var observerEletroventilador = new PropertyObserver<EFI_PRO.Model.Eletroventilador>(mapaEFI.Eletroventilador);
            observerEletroventilador.RegisterHandler(n => n.Enriquecimento,
                n => OnPropertyChanged(n, "EletroventiladorEnriquecimento",
                    tempoRealRequest, m => m.Enriquecimento)
                );
            _observers.Add(observerEletroventilador);

            // Configuracoes3 is one composite value built by EFIProtocol.CoerceConfiguracoes3Back
            // from ModeloEquipamento, VersaoModulo, SaidaBanca3, SaidaIgnicao, BordaSensorRotacao,
            // both fan stages' AcionamentoArCondicionado and Booster.Acionamento. Handlers for it
            // are registered on five sources in this method: fan stages [0] and [1], SaidaBanca3,
            // SaidaIgnicao and Booster.Acionamento. Each handler rebuilds the whole value from
            // current state, taking the changed input from m and the rest from mapaEFI.
            var observerConfiguracoes3 = new PropertyObserver<EFI_PRO.Model.EstagioEletroventilador>(mapaEFI.Eletroventilador.Estagios[0]);
            // Here m is fan stage [0], so its AcionamentoArCondicionado fills the first
            // air-conditioning slot while stage [1]'s is read from the model. The argument order
            // must match the other Configuracoes3 handlers; adding an input to
            // CoerceConfiguracoes3Back means updating all five registrations.
            observerConfiguracoes3.RegisterHandler(n => n.AcionamentoArCondicionado,
                n => OnPropertyChanged(n, "Configuracoes3",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes3Back(ModeloEquipamento, VersaoModulo,
                            mapaEFI.ConfiguracoesInjecao.SaidaBanca3, mapaEFI.ConfiguracoesIgnicao.SaidaIgnicao,
                            mapaEFI.ConfiguracoesIgnicao.BordaSensorRotacao, m.AcionamentoArCondicionado,
                            mapaEFI.Eletroventilador.Estagios[1].AcionamentoArCondicionado,
                            mapaEFI.Booster.Acionamento))
                );
            _observers.Add(observerConfiguracoes3);

            var observerConfiguracoes3Estagio2 =
                new PropertyObserver<EFI_PRO.Model.EstagioEletroventilador>(mapaEFI.Eletroventilador.Estagios[1]);
            // Mirror of the stage [0] handler: stage [0]'s flag is read from the model and m, now
            // stage [1], fills the second slot.
            observerConfiguracoes3Estagio2.RegisterHandler(n => n.AcionamentoArCondicionado,
                n => OnPropertyChanged(n, "Configuracoes3",
                        tempoRealRequest,
                        m =>
                            EFIProtocol.CoerceConfiguracoes3Back(ModeloEquipamento, VersaoModulo,
                                mapaEFI.ConfiguracoesInjecao.SaidaBanca3, mapaEFI.ConfiguracoesIgnicao.SaidaIgnicao,
                                mapaEFI.ConfiguracoesIgnicao.BordaSensorRotacao,
                                mapaEFI.Eletroventilador.Estagios[0].AcionamentoArCondicionado,
                                m.AcionamentoArCondicionado, mapaEFI.Booster.Acionamento))
                );
            _observers.Add(observerConfiguracoes3Estagio2);

            // Marcha Lenta
            var observerMarchaLenta = new PropertyObserver<EFI_PRO.Model.MarchaLenta>(mapaEFI.ControleMarchaLenta);
            // Configuracoes2 is another composite, built by EFIProtocol.CoerceConfiguracoes2Back
            // from TipoMapaInjecao, SensorRodaFonica, BordaFaseComando, TipoSaidaIgnicao,
            // AntiLag.Ativo, SensorSonda.Choice, ArCondicionadoAtivado and IniciarDataLogger.
            // Seven handlers in this method send it, one per observed input; this one supplies
            // ArCondicionadoAtivado from m.
            observerMarchaLenta.RegisterHandler(n => n.ArCondicionadoAtivado,
                n =>
                    OnPropertyChanged(n, "Configuracoes2",
                        tempoRealRequest,
                        m =>
                            EFIProtocol.CoerceConfiguracoes2Back(mapaEFI.ConfiguracoesInjecao.TipoMapaInjecao,
                                mapaEFI.ConfiguracoesIgnicao.SensorRodaFonica, mapaEFI.ConfiguracoesIgnicao.BordaFaseComando,
                                mapaEFI.ConfiguracoesIgnicao.TipoSaidaIgnicao, mapaEFI.AntiLag.Ativo,
                                mapaEFI.SensorSonda.Choice, m.ArCondicionadoAtivado, mapaEFI.CorteArrancada.IniciarDataLogger))
                );

            // One PropertyObserver can carry several handlers, one per property; all idle-control
            // handlers below hang off the same observer, which is added to _observers once after
            // them.
            observerMarchaLenta.RegisterHandler(n => n.AtuacaoPontoMaximo,
                n => OnPropertyChanged(n, "MarchaLentaPonto",
                    tempoRealRequest, m => EFIProtocol.CoerceMarchaLentaPontoBack(m.AtuacaoPontoMaximo))
                );

            // Enriquecimento is handed on as is, while the ignition-advance value above goes
            // through EFIProtocol.CoerceMarchaLentaPontoBack.
            observerMarchaLenta.RegisterHandler(n => n.Enriquecimento,
                n => OnPropertyChanged(n, "MarchaLentaEnriquecimento",
                    tempoRealRequest, m => m.Enriquecimento)
                );

            // IntervaloRetesteRotacao is handed on without conversion under field
            // "MarchaLentaTeste".
            observerMarchaLenta.RegisterHandler(n => n.IntervaloRetesteRotacao,
                n => OnPropertyChanged(n, "MarchaLentaTeste",
                    tempoRealRequest, m => m.IntervaloRetesteRotacao)
                );

            // RPMAtivacao is handed on without conversion under field "MarchaLentaRPM".
            observerMarchaLenta.RegisterHandler(n => n.RPMAtivacao,
                n => OnPropertyChanged(n, "MarchaLentaRPM",
                    tempoRealRequest, m => m.RPMAtivacao)
                );

            // Temperature goes through CoerceMarchaLentaTemperaturaBackToByte, a different
            // converter from the CoerceTemperaturaBack used for fan and table temperatures.
            observerMarchaLenta.RegisterHandler(n => n.TemperaturaAtivacao,
                n => OnPropertyChanged(n, "MarchaLentaTemperatura",
                    tempoRealRequest, m => EFIProtocol.CoerceMarchaLentaTemperaturaBackToByte(m.TemperaturaAtivacao))
                );

            // TempoAcionamentoPartida goes through EFIProtocol.CoerceMarchaLentaPartidaBack.
            observerMarchaLenta.RegisterHandler(n => n.TempoAcionamentoPartida,
                n => OnPropertyChanged(n, "MarchaLentaPartida",
                    tempoRealRequest, m => EFIProtocol.CoerceMarchaLentaPartidaBack(m.TempoAcionamentoPartida))
                );

            // Registered once, after all six handlers on this observer have been added.
            _observers.Add(observerMarchaLenta);

            // Injeção Rapida

            var observerInjRapida = new PropertyObserver<EFI_PRO.Model.InjecaoRapida>(mapaEFI.InjecaoRapida);
            // MotorFrio is handed on without conversion; of the six quick-injection handlers only
            // PulsoMaximo and TempoInjecaoRapida are converted.
            observerInjRapida.RegisterHandler(n => n.MotorFrio,
                n => OnPropertyChanged(n, "InjecaoRapidaMotorFrio",
                    tempoRealRequest, m => m.MotorFrio)
                );

            // PulsoMaximo goes through EFIProtocol.CoercePulsoMaximoBack.
            observerInjRapida.RegisterHandler(n => n.PulsoMaximo,
                n => OnPropertyChanged(n, "InjecaoRapidaPulsoMaximo",
                    tempoRealRequest, m => EFIProtocol.CoercePulsoMaximoBack(m.PulsoMaximo))
                );

            // PulsoTotal is handed on as is.
            observerInjRapida.RegisterHandler(n => n.PulsoTotal,
                n => OnPropertyChanged(n, "InjecaoRapidaPulsoTotal",
                    tempoRealRequest, m => m.PulsoTotal)
                );

            // RPM is handed on as is, under field "InjecaoRapidaRPMMaximo".
            observerInjRapida.RegisterHandler(n => n.RPM,
                n => OnPropertyChanged(n, "InjecaoRapidaRPMMaximo",
                    tempoRealRequest, m => m.RPM)
                );

            // TempoInjecaoRapida goes through EFIProtocol.CoerceTempoInjecaoRapidaBack; the field
            // name string is passed exactly as written.
            observerInjRapida.RegisterHandler(n => n.TempoInjecaoRapida,
                n => OnPropertyChanged(n, "TempoInjecaoRapidaFieldPath",
                    tempoRealRequest, m => EFIProtocol.CoerceTempoInjecaoRapidaBack(m.TempoInjecaoRapida))
                );

            // VariacaoCargaRapida is handed on as is.
            observerInjRapida.RegisterHandler(n => n.VariacaoCargaRapida,
                n => OnPropertyChanged(n, "VariacaoCargaRapidaFieldPath",
                    tempoRealRequest, m => m.VariacaoCargaRapida)
                );

            // All six quick-injection handlers share this one observer.
            _observers.Add(observerInjRapida);

            // Configuracoes Injecao

            var observerConfigInjecao = new PropertyObserver<EFI_PRO.Model.ConfiguracoesInjecao>(mapaEFI.ConfiguracoesInjecao);
            // DeadTimeInjetores is converted with EFIProtocol.CoerceTempoBack under field
            // "DeadtimeInjetores", whose casing differs from the property name.
            observerConfigInjecao.RegisterHandler(n => n.DeadTimeInjetores,
                n => OnPropertyChanged(n, "DeadtimeInjetores",
                    tempoRealRequest, m => EFIProtocol.CoerceTempoBack(m.DeadTimeInjetores))
                );

            // ModoInjecao goes through EFIProtocol.CoerceModoInjecaoBack.
            observerConfigInjecao.RegisterHandler(n => n.ModoInjecao,
                n => OnPropertyChanged(n, "InjecaoModoInjecao",
                    tempoRealRequest, m => EFIProtocol.CoerceModoInjecaoBack(m.ModoInjecao))
                );

            // PressaoMaximaTurbo goes through EFIProtocol.CoercePressaoMaximaTurboBack under field
            // "PressaoMaximoTurbo".
            observerConfigInjecao.RegisterHandler(n => n.PressaoMaximaTurbo,
                n => OnPropertyChanged(n, "PressaoMaximoTurbo",
                    tempoRealRequest, m => EFIProtocol.CoercePressaoMaximaTurboBack(m.PressaoMaximaTurbo))
                );

            // RotacaoMaxima is handed on as is.
            observerConfigInjecao.RegisterHandler(n => n.RotacaoMaxima,
                n => OnPropertyChanged(n, "MaximaRotacao",
                    tempoRealRequest, m => m.RotacaoMaxima)
                );

            // SaidaBanca3 is one of the Configuracoes3 inputs; here m is ConfiguracoesInjecao, so
            // SaidaBanca3 comes from m and the other inputs from mapaEFI, in the same order as the
            // other Configuracoes3 handlers.
            observerConfigInjecao.RegisterHandler(n => n.SaidaBanca3,
                n => OnPropertyChanged(n, "Configuracoes3",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes3Back(ModeloEquipamento, VersaoModulo, m.SaidaBanca3,
                            mapaEFI.ConfiguracoesIgnicao.SaidaIgnicao, mapaEFI.ConfiguracoesIgnicao.BordaSensorRotacao,
                            mapaEFI.Eletroventilador.Estagios[0].AcionamentoArCondicionado,
                            mapaEFI.Eletroventilador.Estagios[1].AcionamentoArCondicionado, mapaEFI.Booster.Acionamento))
                );

            // Configuracoes is built by EFIProtocol.CoerceConfiguracoesBack from TipoMarchaLenta,
            // TipoInjecaoRapida, TipoBancoInjetores, SinalIgnicao and the three sensor Choice
            // values. Three of its inputs live on ConfiguracoesInjecao, so this handler and the
            // two for TipoInjecaoRapida and TipoMarchaLenta read all three from m.
            observerConfigInjecao.RegisterHandler(n => n.TipoBancoInjetores,
                n => OnPropertyChanged(n, "Configuracoes",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoesBack(m.TipoMarchaLenta, m.TipoInjecaoRapida, m.TipoBancoInjetores,
                            mapaEFI.ConfiguracoesIgnicao.SinalIgnicao, mapaEFI.SensorSonda.Choice,
                            mapaEFI.SensorTemperaturaMotor.Choice, mapaEFI.SensorTemperaturaAr.Choice))
                );

            // TipoInjecaoMotor goes through EFIProtocol.CoerceTipoInjecaoMotorBack.
            observerConfigInjecao.RegisterHandler(n => n.TipoInjecaoMotor,
                n => OnPropertyChanged(n, "InjecaoTipoMotor",
                    tempoRealRequest, m => EFIProtocol.CoerceTipoInjecaoMotorBack(m.TipoInjecaoMotor))
                );

            // Same composite as the TipoBancoInjetores handler, triggered instead by
            // TipoInjecaoRapida.
            observerConfigInjecao.RegisterHandler(n => n.TipoInjecaoRapida,
                n => OnPropertyChanged(n, "Configuracoes",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoesBack(m.TipoMarchaLenta, m.TipoInjecaoRapida, m.TipoBancoInjetores,
                            mapaEFI.ConfiguracoesIgnicao.SinalIgnicao, mapaEFI.SensorSonda.Choice,
                            mapaEFI.SensorTemperaturaMotor.Choice, mapaEFI.SensorTemperaturaAr.Choice))
                );

            // TipoMapaInjecao is the first argument of the Configuracoes2 composite; the remaining
            // seven inputs are read from the model at the time of the change.
            observerConfigInjecao.RegisterHandler(n => n.TipoMapaInjecao,
                n => OnPropertyChanged(n, "Configuracoes2",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes2Back(m.TipoMapaInjecao,
                            mapaEFI.ConfiguracoesIgnicao.SensorRodaFonica, mapaEFI.ConfiguracoesIgnicao.BordaFaseComando,
                            mapaEFI.ConfiguracoesIgnicao.TipoSaidaIgnicao, mapaEFI.AntiLag.Ativo,
                            mapaEFI.SensorSonda.Choice, mapaEFI.ControleMarchaLenta.ArCondicionadoAtivado,
                            mapaEFI.CorteArrancada.IniciarDataLogger))
                );

            // Same Configuracoes composite, triggered by TipoMarchaLenta.
            observerConfigInjecao.RegisterHandler(n => n.TipoMarchaLenta,
                n => OnPropertyChanged(n, "Configuracoes",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoesBack(m.TipoMarchaLenta, m.TipoInjecaoRapida, m.TipoBancoInjetores,
                            mapaEFI.ConfiguracoesIgnicao.SinalIgnicao, mapaEFI.SensorSonda.Choice,
                            mapaEFI.SensorTemperaturaMotor.Choice, mapaEFI.SensorTemperaturaAr.Choice))
                );

            // The nine injection-settings handlers share this one observer.
            _observers.Add(observerConfigInjecao);

            // Configuracoes Ignicao

            var observerConfiguracoesIgnicao = new PropertyObserver<EFI_PRO.Model.ConfiguracoesIgnicao>(mapaEFI.ConfiguracoesIgnicao);
            // AjusteDistribuidor goes through EFIProtocol.CoerceAjusteDistribuidorBack under field
            // "OffsetDistribuidor".
            observerConfiguracoesIgnicao.RegisterHandler(n => n.AjusteDistribuidor,
                n => OnPropertyChanged(n, "OffsetDistribuidor",
                    tempoRealRequest, m => EFIProtocol.CoerceAjusteDistribuidorBack(m.AjusteDistribuidor))
                );

            // AlinhamentoPrimeiroDente goes through
            // EFIProtocol.CoerceAlinhamentoPrimeiroDenteBack.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.AlinhamentoPrimeiroDente,
                n => OnPropertyChanged(n, "AlinhamentoDente",
                    tempoRealRequest, m => EFIProtocol.CoerceAlinhamentoPrimeiroDenteBack(m.AlinhamentoPrimeiroDente))
                );

            // AlinhamentoRoda is handed on as is.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.AlinhamentoRoda,
                n => OnPropertyChanged(n, "AlinhamentoRoda",
                    tempoRealRequest, m => m.AlinhamentoRoda)
                );

            // Three Configuracoes2 inputs live on ConfiguracoesIgnicao, so this handler and those
            // for TipoSaidaIgnicao and SensorRodaFonica read SensorRodaFonica, BordaFaseComando
            // and TipoSaidaIgnicao from m.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.BordaFaseComando,
                n => OnPropertyChanged(n, "Configuracoes2",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes2Back(mapaEFI.ConfiguracoesInjecao.TipoMapaInjecao,
                            m.SensorRodaFonica, m.BordaFaseComando, m.TipoSaidaIgnicao, mapaEFI.AntiLag.Ativo,
                            mapaEFI.SensorSonda.Choice, mapaEFI.ControleMarchaLenta.ArCondicionadoAtivado,
                            mapaEFI.CorteArrancada.IniciarDataLogger))
                );

            // DwellFinal goes through EFIProtocol.CoerceDwellFinalBack.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.DwellFinal,
                n => OnPropertyChanged(n, "DwellIgnicaoFinal",
                    tempoRealRequest, m => EFIProtocol.CoerceDwellFinalBack(m.DwellFinal))
                );

            // DwellInicial goes through EFIProtocol.CoerceDwellInicialBack.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.DwellInicial,
                n => OnPropertyChanged(n, "DwellIgnicaoInicial",
                    tempoRealRequest, m => EFIProtocol.CoerceDwellInicialBack(m.DwellInicial))
                );

            // FaseComando goes through EFIProtocol.CoerceFaseComandoBack.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.FaseComando,
                n => OnPropertyChanged(n, "FaseComando",
                    tempoRealRequest, m => EFIProtocol.CoerceFaseComandoBack(m.FaseComando))
                );

            // JanelaDistribuidor goes through EFIProtocol.CoerceJanelaDistribuidorBack under field
            // "GrauJanela".
            observerConfiguracoesIgnicao.RegisterHandler(n => n.JanelaDistribuidor,
                n => OnPropertyChanged(n, "GrauJanela",
                    tempoRealRequest, m => EFIProtocol.CoerceJanelaDistribuidorBack(m.JanelaDistribuidor))
                );

            // NumeroCilindros is handed on as is.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.NumeroCilindros,
                n => OnPropertyChanged(n, "NumeroCilindros",
                    tempoRealRequest, m => m.NumeroCilindros)
                );

            // NumeroDentesFonica is handed on as is.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.NumeroDentesFonica,
                n => OnPropertyChanged(n, "DentesFonica",
                    tempoRealRequest, m => m.NumeroDentesFonica)
                );

            // NumeroFalhasFonica is handed on as is; the field name string must match exactly as
            // written.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.NumeroFalhasFonica,
                n => OnPropertyChanged(n, "FalhaFonicao",
                    tempoRealRequest, m => m.NumeroFalhasFonica)
                );

            // Same composite as the BordaFaseComando handler, triggered by TipoSaidaIgnicao.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.TipoSaidaIgnicao,
                n => OnPropertyChanged(n, "Configuracoes2",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes2Back(mapaEFI.ConfiguracoesInjecao.TipoMapaInjecao,
                            m.SensorRodaFonica, m.BordaFaseComando, m.TipoSaidaIgnicao, mapaEFI.AntiLag.Ativo,
                            mapaEFI.SensorSonda.Choice, mapaEFI.ControleMarchaLenta.ArCondicionadoAtivado,
                            mapaEFI.CorteArrancada.IniciarDataLogger))
                );

            // Same composite again, triggered by SensorRodaFonica.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.SensorRodaFonica,
                n => OnPropertyChanged(n, "Configuracoes2",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes2Back(mapaEFI.ConfiguracoesInjecao.TipoMapaInjecao,
                            m.SensorRodaFonica, m.BordaFaseComando, m.TipoSaidaIgnicao, mapaEFI.AntiLag.Ativo,
                            mapaEFI.SensorSonda.Choice, mapaEFI.ControleMarchaLenta.ArCondicionadoAtivado,
                            mapaEFI.CorteArrancada.IniciarDataLogger))
                );

            // The property TipoIgnicao is sent under field "SinalIgnicao", whereas the property
            // SinalIgnicao feeds the Configuracoes composite in the next handler; the names do not
            // line up one to one.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.TipoIgnicao,
                n => OnPropertyChanged(n, "SinalIgnicao",
                    tempoRealRequest, m => EFIProtocol.CoerceTipoIgnicaoBack(m.TipoIgnicao))
                );

            // SinalIgnicao is the only Configuracoes input on ConfiguracoesIgnicao, taken from m;
            // the three injection settings and three sensor choices come from mapaEFI.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.SinalIgnicao,
                n => OnPropertyChanged(n, "Configuracoes",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoesBack(mapaEFI.ConfiguracoesInjecao.TipoMarchaLenta,
                            mapaEFI.ConfiguracoesInjecao.TipoInjecaoRapida,
                            mapaEFI.ConfiguracoesInjecao.TipoBancoInjetores, m.SinalIgnicao,
                            mapaEFI.SensorSonda.Choice, mapaEFI.SensorTemperaturaMotor.Choice,
                            mapaEFI.SensorTemperaturaAr.Choice)
                    ));

            // SaidaIgnicao is taken from m for Configuracoes3, while BordaSensorRotacao, on the
            // same object, is read through mapaEFI.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.SaidaIgnicao,
                n => OnPropertyChanged(n, "Configuracoes3",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes3Back(ModeloEquipamento, VersaoModulo,
                            mapaEFI.ConfiguracoesInjecao.SaidaBanca3, m.SaidaIgnicao,
                            mapaEFI.ConfiguracoesIgnicao.BordaSensorRotacao,
                            mapaEFI.Eletroventilador.Estagios[0].AcionamentoArCondicionado,
                            mapaEFI.Eletroventilador.Estagios[1].AcionamentoArCondicionado,
                            mapaEFI.Booster.Acionamento))
                );

            // Configuracoes4 is built by EFIProtocol.CoerceConfiguracoes4Back from SincronismoFase
            // and TipoMotor, both read from m; only the SincronismoFase handler is registered
            // here.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.SincronismoFase,
                n => OnPropertyChanged(n, "Configuracoes4",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes4Back(m.SincronismoFase, m.TipoMotor))
                );

            // SensibilidadeSensorRotacao is handed on as is.
            observerConfiguracoesIgnicao.RegisterHandler(n => n.SensibilidadeSensorRotacao,
                n => OnPropertyChanged(n, "SensibilidadeSensorRotacaoFieldPath",
                    tempoRealRequest,
                    m =>
                        m.SensibilidadeSensorRotacao)
                );

            // All fifteen ignition-settings handlers share this observer.
            _observers.Add(observerConfiguracoesIgnicao);

            // Corte Desaceleracao

            var observerCorteDesaceleracao = new PropertyObserver<EFI_PRO.Model.CorteDesaceleracao>(mapaEFI.CorteDesaceleracao);
            // AtrasoCorteTPS goes through EFIProtocol.CoerceAtrasoCorteTpsBack.
            observerCorteDesaceleracao.RegisterHandler(n => n.AtrasoCorteTPS,
                n => OnPropertyChanged(n, "CorteDesaceleracaoAtraso",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceAtrasoCorteTpsBack(m.AtrasoCorteTPS))
                );

            // RotacaoCorteTPS is handed on as is.
            observerCorteDesaceleracao.RegisterHandler(n => n.RotacaoCorteTPS,
                n => OnPropertyChanged(n, "CorteDesaceleracaoRPM",
                    tempoRealRequest,
                    m => m.RotacaoCorteTPS)
                );

            _observers.Add(observerCorteDesaceleracao);

            // Check Control

            var observerCheckControl = new PropertyObserver<EFI_PRO.Model.CheckControl>(mapaEFI.CheckControl);
            // AvisoExcessoPressao goes through EFIProtocol.CoerceAvisoExcessoPressaoBack.
            observerCheckControl.RegisterHandler(n => n.AvisoExcessoPressao,
                n => OnPropertyChanged(n, "CheckControlPressao",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceAvisoExcessoPressaoBack(m.AvisoExcessoPressao))
                );

            // AvisoExcessoRotacao is handed on as is.
            observerCheckControl.RegisterHandler(n => n.AvisoExcessoRotacao,
                n => OnPropertyChanged(n, "CheckControlRotacao",
                    tempoRealRequest,
                    m => m.AvisoExcessoRotacao)
                );

            // AvisoInjetorAberto is handed on as is under field "CheckControlBicoAberto".
            observerCheckControl.RegisterHandler(n => n.AvisoInjetorAberto,
                n => OnPropertyChanged(n, "CheckControlBicoAberto",
                    tempoRealRequest,
                    m => m.AvisoInjetorAberto)
                );

            // The engine-temperature warning is offset by EFIProtocol.SomadorAvisoTemperaturaMotor
            // and cast to byte. In C#'s default unchecked context the cast keeps only the low 8
            // bits, so a sum of 260 becomes 4 and a sum of -1 becomes 255.
            observerCheckControl.RegisterHandler(n => n.AvisoTemperaturaMotor,
                n => OnPropertyChanged(n, "CheckControlTemperatura",
                    tempoRealRequest,
                    m => (byte)(m.AvisoTemperaturaMotor + EFIProtocol.SomadorAvisoTemperaturaMotor))
                );

            // DesligarMotorPressaoOleoMenor goes through
            // EFIProtocol.CoerceDesligarMotorPressaoOleoMenorBack.
            observerCheckControl.RegisterHandler(n => n.DesligarMotorPressaoOleoMenor,
                n => OnPropertyChanged(n, "CheckControlOleo",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceDesligarMotorPressaoOleoMenorBack(m.DesligarMotorPressaoOleoMenor))
                );

            // RotacaoShiftLight is handed on as is.
            observerCheckControl.RegisterHandler(n => n.RotacaoShiftLight,
                n => OnPropertyChanged(n, "RotacaoShiftLight",
                    tempoRealRequest,
                    m => m.RotacaoShiftLight)
                );

            _observers.Add(observerCheckControl);

            // Limitador de Rotacao

            var observerLimitadorRotacao = new PropertyObserver<EFI_PRO.Model.LimitadorRotacao>(mapaEFI.LimitadorRotacao);
            // ModoLimitadorRotacao goes through EFIProtocol.CoerceModoLimitadorRotacaoBack under
            // field "LimitadorRotacao".
            observerLimitadorRotacao.RegisterHandler(n => n.ModoLimitadorRotacao,
                n => OnPropertyChanged(n, "LimitadorRotacao",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceModoLimitadorRotacaoBack(m.ModoLimitadorRotacao))
                );

            // RotacaoCorte is handed on as is.
            observerLimitadorRotacao.RegisterHandler(n => n.RotacaoCorte,
                n => OnPropertyChanged(n, "LimitadorRotacaoRPM",
                    tempoRealRequest,
                    m => m.RotacaoCorte)
                );

            // PreCorteLimitadorRpm is handed on as is.
            observerLimitadorRotacao.RegisterHandler(n => n.PreCorteLimitadorRpm,
                n => OnPropertyChanged(n, "PreCorteLimitadorRpmFieldPath",
                    tempoRealRequest,
                    m => m.PreCorteLimitadorRpm)
                );

            // PreCorteLimitadorTempo goes through EFIProtocol.CoercePreCorteLimitadorTempoBack.
            observerLimitadorRotacao.RegisterHandler(n => n.PreCorteLimitadorTempo,
                n => OnPropertyChanged(n, "PreCorteLimitadorTempoFieldPath",
                    tempoRealRequest,
                    m => EFIProtocol.CoercePreCorteLimitadorTempoBack(m.PreCorteLimitadorTempo))
                );

            _observers.Add(observerLimitadorRotacao);

            // Corte Arrancada

            var observerCorteArrancada = new PropertyObserver<EFI_PRO.Model.CorteArrancada>(mapaEFI.CorteArrancada);
            // AtivacaoCorrecoes is handed on as is under field "CorteArrancadaRPMCorrecao".
            observerCorteArrancada.RegisterHandler(n => n.AtivacaoCorrecoes,
                n => OnPropertyChanged(n, "CorteArrancadaRPMCorrecao",
                    tempoRealRequest,
                    m => m.AtivacaoCorrecoes)
                );

            // The enrichment converter also takes ModeloEquipamento and VersaoModulo, so the same
            // model value can be converted differently depending on the connected device's model
            // and firmware version.
            observerCorteArrancada.RegisterHandler(n => n.Enriquecimento,
                n => OnPropertyChanged(n, "CorteArrancadaEnriquecimento",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceEnriquecimentoVersaoBack(ModeloEquipamento, VersaoModulo,
                            n.Enriquecimento))
                );

            // IniciarDataLogger is the last Configuracoes2 argument and the only one taken from m
            // here.
            observerCorteArrancada.RegisterHandler(n => n.IniciarDataLogger,
                n => OnPropertyChanged(n, "Configuracoes2",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes2Back(mapaEFI.ConfiguracoesInjecao.TipoMapaInjecao,
                            mapaEFI.ConfiguracoesIgnicao.SensorRodaFonica,
                            mapaEFI.ConfiguracoesIgnicao.BordaFaseComando,
                            mapaEFI.ConfiguracoesIgnicao.TipoSaidaIgnicao, mapaEFI.AntiLag.Ativo,
                            mapaEFI.SensorSonda.Choice, mapaEFI.ControleMarchaLenta.ArCondicionadoAtivado, m.IniciarDataLogger))
                );

            // PontoIgnicao uses the shared ignition converter CoercePontoIgnicaoBack.
            observerCorteArrancada.RegisterHandler(n => n.PontoIgnicao,
                n => OnPropertyChanged(n, "CorteArrancadaPonto",
                    tempoRealRequest,
                    m => EFIProtocol.CoercePontoIgnicaoBack(m.PontoIgnicao))
                );

            // RotacaoCorte is sent under field "CorteArrancadaRPMInicial", separate from the
            // staged RPM field below.
            observerCorteArrancada.RegisterHandler(n => n.RotacaoCorte,
                n => OnPropertyChanged(n, "CorteArrancadaRPMInicial",
                    tempoRealRequest,
                    m => m.RotacaoCorte)
                );

            // Three properties share field "CorteArrancadaRPMEstagio" and are told apart by the
            // trailing index: RotacaoInicioControle is 0, RotacaoFinalEstagio1 is 1 and
            // RotacaoFinalControle is 2. The order of registration does not follow the index
            // order.
            observerCorteArrancada.RegisterHandler(n => n.RotacaoFinalControle,
                n => OnPropertyChanged(n, "CorteArrancadaRPMEstagio",
                    tempoRealRequest,
                    m => m.RotacaoFinalControle, 2)
                );

            // Index 0 of the staged RPM field.
            observerCorteArrancada.RegisterHandler(n => n.RotacaoInicioControle,
                n => OnPropertyChanged(n, "CorteArrancadaRPMEstagio",
                    tempoRealRequest,
                    m => m.RotacaoInicioControle, 0)
                );

            // RPMIniciarDataLogger is handed on as is under field "DataloggerRPM".
            observerCorteArrancada.RegisterHandler(n => n.RPMIniciarDataLogger,
                n => OnPropertyChanged(n, "DataloggerRPM",
                    tempoRealRequest,
                    m => m.RPMIniciarDataLogger)
                );

            // "CorteArrancadaTempoEstagio" follows the same scheme as the RPM stages: TempoInicial
            // is 0, TempoFinalEstagio1 is 1 and TempoFinal is 2, all converted with
            // CoerceTempoCorteArracandaBack.
            observerCorteArrancada.RegisterHandler(n => n.TempoFinal,
                n => OnPropertyChanged(n, "CorteArrancadaTempoEstagio",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceTempoCorteArracandaBack(m.TempoFinal), 2)
                );

            // Index 0 of the staged time field.
            observerCorteArrancada.RegisterHandler(n => n.TempoInicial,
                n => OnPropertyChanged(n, "CorteArrancadaTempoEstagio",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceTempoCorteArracandaBack(m.TempoInicial), 0)
                );

            // TPS is handed on as is.
            observerCorteArrancada.RegisterHandler(n => n.TPS,
                n => OnPropertyChanged(n, "CorteArrancadaTPS",
                    tempoRealRequest,
                    m => m.TPS)
                );

            // Index 1 of the staged RPM field, between the start and final values.
            observerCorteArrancada.RegisterHandler(n => n.RotacaoFinalEstagio1,
                n => OnPropertyChanged(n, "CorteArrancadaRPMEstagio",
                    tempoRealRequest,
                    m => m.RotacaoFinalEstagio1, 1)
                );

            // Index 1 of the staged time field.
            observerCorteArrancada.RegisterHandler(n => n.TempoFinalEstagio1,
                n => OnPropertyChanged(n, "CorteArrancadaTempoEstagio",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceTempoCorteArracandaBack(m.TempoFinalEstagio1), 1)
                );

            // DesligarMotorAposTwoStep goes through
            // EFIProtocol.CoerceDesligarMotorAposTwoStepBack.
            observerCorteArrancada.RegisterHandler(n => n.DesligarMotorAposTwoStep,
                n => OnPropertyChanged(n, "DesligaMotorAposTwoStepPath",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceDesligarMotorAposTwoStepBack(m.DesligarMotorAposTwoStep))
                );

            // PosTwoStepCorrecaoInjecao uses CoerceEnriquecimentoComNegativoBack rather than the
            // version-dependent enrichment converter used above.
            observerCorteArrancada.RegisterHandler(n => n.PosTwoStepCorrecaoInjecao,
                n => OnPropertyChanged(n, "PosTwoStepCorrecaoInjecaoFieldPath",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceEnriquecimentoComNegativoBack(m.PosTwoStepCorrecaoInjecao))
                );

            // PosTwoStepTempo is handed on as is.
            observerCorteArrancada.RegisterHandler(n => n.PosTwoStepTempo,
                n => OnPropertyChanged(n, "PosTwoStepTempoFieldPath",
                    tempoRealRequest,
                    m => m.PosTwoStepTempo)
                );

            // All fourteen drag-cut handlers share this observer.
            _observers.Add(observerCorteArrancada);

            // Anti Lag

            var observerAntiLag = new PropertyObserver<EFI_PRO.Model.AntiLag>(mapaEFI.AntiLag);
            // AntiLag.Ativo is one of the Configuracoes2 inputs and is taken from m here.
            observerAntiLag.RegisterHandler(n => n.Ativo,
                n => OnPropertyChanged(n, "Configuracoes2",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoes2Back(mapaEFI.ConfiguracoesInjecao.TipoMapaInjecao,
                            mapaEFI.ConfiguracoesIgnicao.SensorRodaFonica, mapaEFI.ConfiguracoesIgnicao.BordaFaseComando,
                            mapaEFI.ConfiguracoesIgnicao.TipoSaidaIgnicao, m.Ativo, mapaEFI.SensorSonda.Choice,
                            mapaEFI.ControleMarchaLenta.ArCondicionadoAtivado, mapaEFI.CorteArrancada.IniciarDataLogger))
                );

            // PontoIgnicao uses the shared ignition converter under field "Lag2Ponto".
            observerAntiLag.RegisterHandler(n => n.PontoIgnicao,
                n => OnPropertyChanged(n, "Lag2Ponto",
                    tempoRealRequest,
                    m => EFIProtocol.CoercePontoIgnicaoBack(m.PontoIgnicao))
                );

            // PressaoMinima goes through EFIProtocol.CoerceAntiLagPressaoMinimaBack.
            observerAntiLag.RegisterHandler(n => n.PressaoMinima,
                n => OnPropertyChanged(n, "Lag2Pressao",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceAntiLagPressaoMinimaBack(m.PressaoMinima))
                );

            // RotacaoMinima is handed on as is.
            observerAntiLag.RegisterHandler(n => n.RotacaoMinima,
                n => OnPropertyChanged(n, "Lag2Rotacao",
                    tempoRealRequest,
                    m => m.RotacaoMinima)
                );

            // TempoInjecao goes through EFIProtocol.CoerceInjecaoLagBack.
            observerAntiLag.RegisterHandler(n => n.TempoInjecao,
                n => OnPropertyChanged(n, "Lag2Injecao",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceInjecaoLagBack(m.TempoInjecao))
                );

            // TempoMaximoAtivacao goes through EFIProtocol.CoerceAntiLagTempoMaximoAtivacaoBack.
            observerAntiLag.RegisterHandler(n => n.TempoMaximoAtivacao,
                n => OnPropertyChanged(n, "Lag2Tempo",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceAntiLagTempoMaximoAtivacaoBack(m.TempoMaximoAtivacao))
                );

            // AntiLagTpsAtivacao is handed on as is.
            observerAntiLag.RegisterHandler(n => n.AntiLagTpsAtivacao,
                n => OnPropertyChanged(n, "AntiLagTpsAtivacaoFieldPath",
                    tempoRealRequest,
                    m => m.AntiLagTpsAtivacao)
                );

            _observers.Add(observerAntiLag);

            // Sensor Sonda

            var observerSensorSonda = new PropertyObserver<EFI_PRO.Model.SensorSonda>(mapaEFI.SensorSonda);
            // SensorSonda.Choice feeds both composites, but this observer only sends
            // Configuracoes, with Choice taken from m and placed in the fifth argument position.
            observerSensorSonda.RegisterHandler(n => n.Choice,
                n => OnPropertyChanged(n, "Configuracoes",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoesBack(mapaEFI.ConfiguracoesInjecao.TipoMarchaLenta,
                            mapaEFI.ConfiguracoesInjecao.TipoInjecaoRapida, mapaEFI.ConfiguracoesInjecao.TipoBancoInjetores,
                            mapaEFI.ConfiguracoesIgnicao.SinalIgnicao, m.Choice, mapaEFI.SensorTemperaturaMotor.Choice,
                            mapaEFI.SensorTemperaturaAr.Choice))
                );

            _observers.Add(observerSensorSonda);

            // Sensor Temperatura

            var observerSensorAr = new PropertyObserver<EFI_PRO.Model.SensorTemperatura>(mapaEFI.SensorTemperaturaAr);
            // The air temperature sensor's Choice fills the last Configuracoes argument.
            observerSensorAr.RegisterHandler(n => n.Choice,
                n => OnPropertyChanged(n, "Configuracoes",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoesBack(mapaEFI.ConfiguracoesInjecao.TipoMarchaLenta,
                            mapaEFI.ConfiguracoesInjecao.TipoInjecaoRapida, mapaEFI.ConfiguracoesInjecao.TipoBancoInjetores,
                            mapaEFI.ConfiguracoesIgnicao.SinalIgnicao, mapaEFI.SensorSonda.Choice,
                            mapaEFI.SensorTemperaturaMotor.Choice, m.Choice))
                );

            _observers.Add(observerSensorAr);

            // The engine temperature sensor is observed separately from the air sensor, though
            // both are of type SensorTemperatura.
            var observerSensorMotor = new PropertyObserver<EFI_PRO.Model.SensorTemperatura>(mapaEFI.SensorTemperaturaMotor);
            // The engine sensor's Choice fills the sixth Configuracoes argument, just before the
            // air sensor's.
            observerSensorMotor.RegisterHandler(n => n.Choice,
                n => OnPropertyChanged(n, "Configuracoes",
                    tempoRealRequest,
                    m =>
                        EFIProtocol.CoerceConfiguracoesBack(mapaEFI.ConfiguracoesInjecao.TipoMarchaLenta,
                            mapaEFI.ConfiguracoesInjecao.TipoInjecaoRapida, mapaEFI.ConfiguracoesInjecao.TipoBancoInjetores,
                            mapaEFI.ConfiguracoesIgnicao.SinalIgnicao, mapaEFI.SensorSonda.Choice, m.Choice,
                            mapaEFI.SensorTemperaturaAr.Choice))
                );

            _observers.Add(observerSensorMotor);

            // Sensor Externo

            var observerSensor1 = new PropertyObserver<EFI_PRO.Model.SensorExterno1>(mapaEFI.SensorExterno1);
            // Choice is cast to byte, sending its numeric value; no EFIProtocol conversion is
            // applied.
            observerSensor1.RegisterHandler(n => n.Choice,
                n => OnPropertyChanged(n, "TipoSensorExterno",
                    tempoRealRequest, m => (byte)m.Choice)
                );

            // Ajuste is handed on as is.
            observerSensor1.RegisterHandler(n => n.Ajuste,
                n => OnPropertyChanged(n, "AjusteSensorExterno",
                    tempoRealRequest,
                    m => m.Ajuste)
                );

            // PressaoMaxima is sent as stored for current module versions, but multiplied by 10
            // when EFIProtocol.IsVersaoAnterior reports an earlier model or version. The product
            // is cast back to byte, so 20 becomes 200 while 30 becomes 300, which wraps to 44.
            observerSensor1.RegisterHandler(n => n.PressaoMaxima,
                n => OnPropertyChanged(n, "Externo1PressaoMaximaFieldPath",
                    tempoRealRequest,
                    m =>
                    {
                        byte valor = m.PressaoMaxima;

                        if (EFIProtocol.IsVersaoAnterior(ModeloEquipamento, VersaoModulo))
                        {
                            valor = (byte)(valor * 10);
                        }

                        return valor;
                    })
                );

            // All three handlers for external sensor 1 share this observer.
            _observers.Add(observerSensor1);

            // External sensors 2 and 3 repeat sensor 1's three handlers with their own field
            // names.
            var observerSensor2 = new PropertyObserver<EFI_PRO.Model.SensorExterno2>(mapaEFI.SensorExterno2);
            observerSensor2.RegisterHandler(n => n.Choice,
                n => OnPropertyChanged(n, "TipoSensorExterno2",
                    tempoRealRequest, m => (byte)m.Choice)
                );

            observerSensor2.RegisterHandler(n => n.Ajuste,
                n => OnPropertyChanged(n, "AjusteSensorExterno2",
                    tempoRealRequest,
                    m => m.Ajuste)
                );

            // Same version-dependent scaling as sensor 1: multiply by 10 and cast back to byte
            // when IsVersaoAnterior reports an earlier version.
            observerSensor2.RegisterHandler(n => n.PressaoMaxima,
                n => OnPropertyChanged(n, "Externo2PressaoMaximaFieldPath",
                    tempoRealRequest,
                    m =>
                    {
                        var valor = m.PressaoMaxima;

                        if (EFIProtocol.IsVersaoAnterior(ModeloEquipamento, VersaoModulo))
                        {
                            valor = (byte)(valor * 10);
                        }

                        return valor;
                    })
                );

            _observers.Add(observerSensor2);

            // Third external sensor, same three handlers.
            var observerSensor3 = new PropertyObserver<EFI_PRO.Model.SensorExterno3>(mapaEFI.SensorExterno3);
            observerSensor3.RegisterHandler(n => n.Choice,
                n => OnPropertyChanged(n, "TipoSensorExterno3",
                    tempoRealRequest, m => (byte)m.Choice)
                );

            observerSensor3.RegisterHandler(n => n.Ajuste,
                n => OnPropertyChanged(n, "AjusteSensorExterno3",
                    tempoRealRequest,
                    m => m.Ajuste)
                );

            // Same version-dependent scaling and byte cast as the other two sensors.
            observerSensor3.RegisterHandler(n => n.PressaoMaxima,
                n => OnPropertyChanged(n, "Externo3PressaoMaximaFieldPath",
                    tempoRealRequest,
                    m =>
                    {
                        var valor = m.PressaoMaxima;

                        if (EFIProtocol.IsVersaoAnterior(ModeloEquipamento, VersaoModulo))
                        {
                            valor = (byte)(valor * 10);
                        }

                        return valor;
                    })
                );

            _observers.Add(observerSensor3);

            // Injecao Apos Partida

            var observerCorrecaoInjecaoAposPartida =
                new PropertyObserver<EFI_PRO.Model.CorrecaoInjecaoAposPartida>(mapaEFI.CorrecaoInjecaoAposPartida);
            // Enriquecimento is handed on as is.
            observerCorrecaoInjecaoAposPartida.RegisterHandler(n => n.Enriquecimento,
                n => OnPropertyChanged(n, "EnriquecimentoAposPartida",
                    tempoRealRequest, m => m.Enriquecimento)
                );

            // ManterPor is sent under field "TempoAposPartida" without conversion.
            observerCorrecaoInjecaoAposPartida.RegisterHandler(n => n.ManterPor,
                n => OnPropertyChanged(n, "TempoAposPartida",
                    tempoRealRequest, m => m.ManterPor)
                );

            _observers.Add(observerCorrecaoInjecaoAposPartida);

            // Ajuste Rapido Ignicao

            var observerAjusteRapidoInjecao =
                new PropertyObserver<PontoIgnicao>(mapaEFI.AjusteRapidoIgnicaoTotal);
            // The total ignition quick adjustment is a PontoIgnicao object watched for Ponto and
            // converted with the shared ignition converter.
            observerAjusteRapidoInjecao.RegisterHandler(n => n.Ponto,
                n => OnPropertyChanged(n, "AjusteRapidoIgnicaoTotal",
                    tempoRealRequest, m => EFIProtocol.CoercePontoIgnicaoBack(m.Ponto))
                );

            _observers.Add(observerAjusteRapidoInjecao);

            // Nitro

            var observerNitro = new PropertyObserver<EFI_PRO.Model.Nitro>(mapaEFI.Nitro);
            // AtrasoPonto also goes through CoercePontoIgnicaoBack.
            observerNitro.RegisterHandler(n => n.AtrasoPonto,
                n => OnPropertyChanged(n, "NitroPonto",
                    tempoRealRequest, m => EFIProtocol.CoercePontoIgnicaoBack(m.AtrasoPonto))
                );

            // Enrichment uses the version-dependent converter, as the drag cut and warm-up cut do.
            observerNitro.RegisterHandler(n => n.Enriquecimento,
                n => OnPropertyChanged(n, "NitroInjecao",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceEnriquecimentoVersaoBack(ModeloEquipamento, VersaoModulo, m.Enriquecimento))
                );

            _observers.Add(observerNitro);

            // Booster

            var observerBooster = new PropertyObserver<EFI_PRO.Model.Booster>(mapaEFI.Booster);
            // Modo is cast to byte, sending its numeric value.
            observerBooster.RegisterHandler(n => n.Modo,
                n => OnPropertyChanged(n, "BoosterModo",
                    tempoRealRequest,
                    m => (byte)m.Modo)
                );

            // Booster.Acionamento is the last Configuracoes3 argument and the only one taken from
            // m in this handler.
            observerBooster.RegisterHandler(n => n.Acionamento,
                n => OnPropertyChanged(n, "Configuracoes3",
                    tempoRealRequest, m => EFIProtocol.CoerceConfiguracoes3Back(ModeloEquipamento,
                            VersaoModulo, mapaEFI.ConfiguracoesInjecao.SaidaBanca3,
                            mapaEFI.ConfiguracoesIgnicao.SaidaIgnicao, mapaEFI.ConfiguracoesIgnicao.BordaSensorRotacao,
                            mapaEFI.Eletroventilador.Estagios[0].AcionamentoArCondicionado,
                            mapaEFI.Eletroventilador.Estagios[1].AcionamentoArCondicionado, m.Acionamento))
                );

            _observers.Add(observerBooster);

            // Booster stages are observed one by one through fixed indices [0], [1] and [2], so
            // Estagios must hold at least three elements; the stage number is carried by the field
            // name suffix.
            var observerBoosterEstagio1 = new PropertyObserver<EFI_PRO.Model.EstagioBooster>(mapaEFI.Booster.Estagios[0]);

            // Pressao goes through EFIProtocol.CoercePressaoBoosterBack.
            observerBoosterEstagio1.RegisterHandler(n => n.Pressao,
                n => OnPropertyChanged(n, "BoosterPressao1",
                    tempoRealRequest, m => EFIProtocol.CoercePressaoBoosterBack(m.Pressao))
                );

            // RPM is handed on as is.
            observerBoosterEstagio1.RegisterHandler(n => n.RPM,
                n => OnPropertyChanged(n, "BoosterRPM1",
                    tempoRealRequest, m => m.RPM)
                );

            // Tempo goes through EFIProtocol.CoerceTempoBoosterBack.
            observerBoosterEstagio1.RegisterHandler(n => n.Tempo,
                n => OnPropertyChanged(n, "BoosterTempo1",
                    tempoRealRequest, m => EFIProtocol.CoerceTempoBoosterBack(m.Tempo))
                );

            _observers.Add(observerBoosterEstagio1);

            // Stage [1] repeats stage [0] with field suffix 2.
            var observerBoosterEstagio2 = new PropertyObserver<EFI_PRO.Model.EstagioBooster>(mapaEFI.Booster.Estagios[1]);

            observerBoosterEstagio2.RegisterHandler(n => n.Pressao,
                n => OnPropertyChanged(n, "BoosterPressao2",
                    tempoRealRequest, m => EFIProtocol.CoercePressaoBoosterBack(m.Pressao))
                );

            observerBoosterEstagio2.RegisterHandler(n => n.RPM,
                n => OnPropertyChanged(n, "BoosterRPM2",
                    tempoRealRequest, m => m.RPM)
                );

            observerBoosterEstagio2.RegisterHandler(n => n.Tempo,
                n => OnPropertyChanged(n, "BoosterTempo2",
                    tempoRealRequest, m => EFIProtocol.CoerceTempoBoosterBack(m.Tempo))
                );

            _observers.Add(observerBoosterEstagio2);

            // Stage [2] repeats the pattern with field suffix 3.
            var observerBoosterEstagio3 = new PropertyObserver<EFI_PRO.Model.EstagioBooster>(mapaEFI.Booster.Estagios[2]);

            observerBoosterEstagio3.RegisterHandler(n => n.Pressao,
                n => OnPropertyChanged(n, "BoosterPressao3",
                    tempoRealRequest, m => EFIProtocol.CoercePressaoBoosterBack(m.Pressao))
                );

            observerBoosterEstagio3.RegisterHandler(n => n.RPM,
                n => OnPropertyChanged(n, "BoosterRPM3",
                    tempoRealRequest, m => m.RPM)
                );

            observerBoosterEstagio3.RegisterHandler(n => n.Tempo,
                n => OnPropertyChanged(n, "BoosterTempo3",
                    tempoRealRequest, m => EFIProtocol.CoerceTempoBoosterBack(m.Tempo))
                );

            _observers.Add(observerBoosterEstagio3);

            // Comando Variavel

            var observerComandoVariavel = new PropertyObserver<EFI_PRO.Model.ComandoVariavel>(mapaEFI.ComandoVariavel);
            // AtivarTPSEm is handed on as is.
            observerComandoVariavel.RegisterHandler(n => n.AtivarTPSEm,
                n => OnPropertyChanged(n, "ComandoVariavelTPS",
                    tempoRealRequest, m => m.AtivarTPSEm)
                );

            // Rotacao is handed on as is.
            observerComandoVariavel.RegisterHandler(n => n.Rotacao,
                n => OnPropertyChanged(n, "ComandoVariavelRPM",
                    tempoRealRequest, m => m.Rotacao)
                );

            // Frequencia goes through EFIProtocol.CoerceComandoVariavelFrequenciaBack.
            observerComandoVariavel.RegisterHandler(n => n.Frequencia,
                n => OnPropertyChanged(n, "ComandoVariavelFrequencia",
                    tempoRealRequest, m => EFIProtocol.CoerceComandoVariavelFrequenciaBack(m.Frequencia))
                );

            _observers.Add(observerComandoVariavel);

            // Controle de Tracao Ponto

            var observerControleTracaoPonto = new PropertyObserver<EFI_PRO.Model.ControleTracaoPonto>(mapaEFI.ControleTracaoPonto);
            // AtrasoPonto is handed on without conversion here, unlike the Nitro AtrasoPonto,
            // which goes through the ignition converter.
            observerControleTracaoPonto.RegisterHandler(n => n.AtrasoPonto,
                n => OnPropertyChanged(n, "AtrasoControlePonto",
                    tempoRealRequest, m => m.AtrasoPonto)
                );

            // MaximoDestracionamento goes through CoerceSpeedBackToUshort under field
            // "VelocidadeControlePonto".
            observerControleTracaoPonto.RegisterHandler(n => n.MaximoDestracionamento,
                n => OnPropertyChanged(n, "VelocidadeControlePonto",
                    tempoRealRequest, m => EFIProtocol.CoerceSpeedBackToUshort(m.MaximoDestracionamento))
                );

            // Modo goes through EFIProtocol.CoerceModoControleTracaoPontoBack.
            observerControleTracaoPonto.RegisterHandler(n => n.Modo,
                n => OnPropertyChanged(n, "TracaoPontoModo",
                    tempoRealRequest, m => EFIProtocol.CoerceModoControleTracaoPontoBack(m.Modo))
                );

            // TempoTroca goes through EFIProtocol.CoerceTracaoTempoTrocaBack.
            observerControleTracaoPonto.RegisterHandler(n => n.TempoTroca,
                n => OnPropertyChanged(n, "TracaoTempoTrocaFieldPath",
                    tempoRealRequest, m => EFIProtocol.CoerceTracaoTempoTrocaBack(m.TempoTroca))
                );

            // VelocidadeMinimaPonto uses the same speed converter as MaximoDestracionamento.
            observerControleTracaoPonto.RegisterHandler(n => n.VelocidadeMinimaPonto,
                n => OnPropertyChanged(n, "VelocidadeMinimaPonto",
                    tempoRealRequest, m => EFIProtocol.CoerceSpeedBackToUshort(m.VelocidadeMinimaPonto))
                );

            // Rotacao is handed on as is.
            observerControleTracaoPonto.RegisterHandler(n => n.Rotacao,
                n => OnPropertyChanged(n, "TracaoPontoRPM",
                    tempoRealRequest, m => m.Rotacao)
                );

            _observers.Add(observerControleTracaoPonto);

            // Unlike the booster, traction-control stages are walked in a loop, so any number of
            // stages is supported, including none.
            foreach (var celula in mapaEFI.ControleTracaoPonto.Estagios)
            {
                // Each stage gets its own observer with two handlers.
                var observerControleTracaoPontoEstagio = new PropertyObserver<EFI_PRO.Model.EstagioControleTracaoPonto>(celula);
                // The stage's position is found with GetIndexOf over Estagios using the captured
                // loop variable celula, evaluated when Correcao changes. Correcao goes through the
                // ignition converter.
                observerControleTracaoPontoEstagio.RegisterHandler(n => n.Correcao,
                    n => OnPropertyChanged(n, "ControleTracaoPonto",
                        tempoRealRequest, m => EFIProtocol.CoercePontoIgnicaoBack(m.Correcao),
                        GetIndexOf(mapaEFI.ControleTracaoPonto.Estagios, celula))
                    );

                // Tempo goes through CoerceTempoControleTracaoPontoBack and is located the same
                // way as Correcao.
                observerControleTracaoPontoEstagio.RegisterHandler(n => n.Tempo,
                    n => OnPropertyChanged(n, "ControleTracaoTempo",
                        tempoRealRequest, m => EFIProtocol.CoerceTempoControleTracaoPontoBack(m.Tempo),
                        GetIndexOf(mapaEFI.ControleTracaoPonto.Estagios, celula))
                    );

                // One observer per stage is added.
                _observers.Add(observerControleTracaoPontoEstagio);
            }

            // Corte Aquecimento

            var observerCorteAquecimento =
                new PropertyObserver<EFI_PRO.Model.CorteAquecimento>(mapaEFI.CorteAquecimento);
            // RotacaoCorte is sent under field "RPMAquecimento" without conversion.
            observerCorteAquecimento.RegisterHandler(n => n.RotacaoCorte,
                n => OnPropertyChanged(n, "RPMAquecimento",
                    tempoRealRequest, m => m.RotacaoCorte)
                );

            // PontoIgnicao uses the shared ignition converter.
            observerCorteAquecimento.RegisterHandler(n => n.PontoIgnicao,
                n => OnPropertyChanged(n, "CorteAquecimentoPonto",
                    tempoRealRequest, m => EFIProtocol.CoercePontoIgnicaoBack(m.PontoIgnicao))
                );

            // AtivacaoCorrecoes is handed on as is under field "CorteAquecimentoRPMCorrecao".
            observerCorteAquecimento.RegisterHandler(n => n.AtivacaoCorrecoes,
                n => OnPropertyChanged(n, "CorteAquecimentoRPMCorrecao",
                    tempoRealRequest, m => n.AtivacaoCorrecoes)
                );

            // Enrichment uses the version-dependent converter with the module's model and version.
            observerCorteAquecimento.RegisterHandler(n => n.Enriquecimento,
                n => OnPropertyChanged(n, "CorteAquecimentoEnriquecimento",
                    tempoRealRequest,
                    m => EFIProtocol.CoerceEnriquecimentoVersaoBack(ModeloEquipamento, VersaoModulo, m.Enriquecimento))
                );

            // TPS is handed on as is.
            observerCorteAquecimento.RegisterHandler(n => n.TPS,
                n => OnPropertyChanged(n, "CorteAquecimentoTPS",
                    tempoRealRequest, m => m.TPS)
                );

            _observers.Add(observerCorteAquecimento);

            // Injecao Partida

            var observerPartida = new PropertyObserver<EFI_PRO.Model.InjecaoPartida>(mapaEFI.InjecaoPartida);

            // PartidaFrio and PartidaQuente share CoerceTempoInjecaoPartidaBack and differ only in
            // field name.
            observerPartida.RegisterHandler(n => n.PartidaFrio,
                n => OnPropertyChanged(n, "PartidaFrio",
                    tempoRealRequest, m => EFIProtocol.CoerceTempoInjecaoPartidaBack(m.PartidaFrio))
                );

            // Same converter as the cold-start value.
            observerPartida.RegisterHandler(n => n.PartidaQuente,
                n => OnPropertyChanged(n, "PartidaQuente",
                    tempoRealRequest, m => EFIProtocol.CoerceTempoInjecaoPartidaBack(m.PartidaQuente))
                );

            // TemperaturaQuente is a temperature, so it uses CoerceTemperaturaBack rather than the
            // start-time converter.
            observerPartida.RegisterHandler(n => n.TemperaturaQuente,
                n => OnPropertyChanged(n, "TemperaturaQuente",
                    tempoRealRequest, m => EFIProtocol.CoerceTemperaturaBack(m.TemperaturaQuente))
                );

            _observers.Add(observerPartida);

            // Injecao Sonda

            var observerInjecaoSonda = new PropertyObserver<EFI_PRO.Model.CorrecaoSonda>(mapaEFI.CorrecaoSonda);
            // The four lambda-sensor corrections and the maximum share field "InjecaoSonda" and
            // are told apart by index: Correcao1 to Correcao4 use 0 to 3 and CorrecaoMaxima uses
            // 5. No handler in this method sends index 4.
            observerInjecaoSonda.RegisterHandler(n => n.Correcao1,
                n => OnPropertyChanged(n, "InjecaoSonda",
                    tempoRealRequest, m => EFIProtocol.CoerceSondaMapaBack(m.Correcao1), 0)
                );

            // Index 1 of "InjecaoSonda".
            observerInjecaoSonda.RegisterHandler(n => n.Correcao2,
                n => OnPropertyChanged(n, "InjecaoSonda",
                    tempoRealRequest, m => EFIProtocol.CoerceSondaMapaBack(m.Correcao2), 1)
                );

            // Index 2 of "InjecaoSonda".
            observerInjecaoSonda.RegisterHandler(n => n.Correcao3,
                n => OnPropertyChanged(n, "InjecaoSonda",
                    tempoRealRequest, m => EFIProtocol.CoerceSondaMapaBack(m.Correcao3), 2)
                );

            // Index 3 of "InjecaoSonda".
            observerInjecaoSonda.RegisterHandler(n => n.Correcao4,
                n => OnPropertyChanged(n, "InjecaoSonda",
                    tempoRealRequest, m => EFIProtocol.CoerceSondaMapaBack(m.Correcao4), 3)
                );

            // CorrecaoMaxima is the only "InjecaoSonda" value handed on without
            // CoerceSondaMapaBack.
            observerInjecaoSonda.RegisterHandler(n => n.CorrecaoMaxima,
                n => OnPropertyChanged(n, "InjecaoSonda",
                    tempoRealRequest, m => m.CorrecaoMaxima, 5)
                );

            _observers.Add(observerInjecaoSonda);

            // Ajuste Rapido Injecao

            var observerAjusteRapidoInj =
                new PropertyObserver<EFI_PRO.Model.AjusteRapidoInjecao>(mapaEFI.AjusteRapidoInjecao);

            // Bank A and bank B share CoerceAjusteRapidoInjecaoBack and differ only in field name.
            observerAjusteRapidoInj.RegisterHandler(n => n.BancaA,
                n => OnPropertyChanged(n, "AjusteRapidoInjecaoA",
                    tempoRealRequest, m => EFIProtocol.CoerceAjusteRapidoInjecaoBack(m.BancaA))
                );

            // Same converter as bank A, under field "AjusteRapidoInjecaoB".
            observerAjusteRapidoInj.RegisterHandler(n => n.BancaB,
                n => OnPropertyChanged(n, "AjusteRapidoInjecaoB",
                    tempoRealRequest, m => EFIProtocol.CoerceAjusteRapidoInjecaoBack(m.BancaB))
                );

            // Last registration; after this, _observers holds every observer created by this call.
            _observers.Add(observerAjusteRapidoInj);
        }

        #endregion
    }
}
