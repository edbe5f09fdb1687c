/*
 * Writes an in-memory EFI configuration model as one flat binary image through an
 * ExtendedBinaryWriter, one field after another. SerializeEFI walks every map and setting of the
 * model in a fixed sequence. Most values are converted by Coerce…Back helpers before they are
 * written, and several flags are packed into single bytes by the CoerceConfiguracoes helpers. The
 * device and version arguments are only passed on to IsVersaoAnterior and the version-aware
 * helpers, which change how a few fields are encoded. Progress is reported through NotifyProgress
 * at 70, 90 and 100 as writing advances.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using EFI_PRO.Model;
using EFI_PRO.Services.DeviceEFI;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using LibUsbDotNet;
using Semver;
using StreamExtensions;
using AlternableTempoInjecao = ALMETO.Infrastructure.Models.AlternableTempoInjecao;

namespace EFI_PRO.Services.Helpers
{
    internal partial class EFIProtocol
    {
        /// <summary>
        /// Nothing is returned, and this method writes no length or checksum. The layout is defined
        /// only by the order of the Write calls, so inserting, removing or reordering any call
        /// moves every later field. The Write overload, and so the byte count, is picked from the
        /// compile-time type of each argument. Changing a model property's type or a Coerce
        /// helper's return type therefore also changes the layout. progress and progressFactory are
        /// only handed to NotifyProgress.
        /// </summary>
        public static void SerializeEFI<T>(AlmetoDevice device, SemVersion versao, Model.EFI efi, ExtendedBinaryWriter writer,
            IProgress<T> progress, Func<int, T> progressFactory)
        {
            //carrega o nome para ser gravado na EFI
            var nome = string.Format("{0,16}", efi.Nome);
            writer.WriteString(nome);

            // MAPA PONTO (AVANCO) : Rotacao // PAGINA 0, seção 1
            foreach (var mapaPontoPorMAP in efi.MapaPontoRPM.AsGenericEnumerable())
            {
                // Each table is emitted row by row: the outer loop enumerates rows and the inner
                // loop their cells. Cells go out in the order AsGenericEnumerable yields them, and
                // every cell passes through the same coercion. The five ignition-advance tables
                // follow each other with no separators.
                foreach (var celula in mapaPontoPorMAP.AsGenericEnumerable())
                {
                    var ponto = CoercePontoIgnicaoBack(celula.Data.Ponto);
                    writer.Write(ponto);
                }
            }

            // MAPA PONTO (AVANCO) : MA // PAGINA 0, seção 2
            foreach (var mapaPontoPorRPM in efi.MapaPontoMAP.AsGenericEnumerable())
            {
                foreach (var celula in mapaPontoPorRPM.AsGenericEnumerable())
                {
                    var ponto = CoercePontoIgnicaoBack(celula.Data.Ponto);
                    writer.Write(ponto);
                }
            }

            // MAPA PONTO (AVANCO) : Temp // PAGINA 0, seção 3
            foreach (var mapaPontoPorRPM in efi.MapaPontoTemperaturaMotor.AsGenericEnumerable())
            {
                foreach (var celula in mapaPontoPorRPM.AsGenericEnumerable())
                {
                    var ponto = CoercePontoIgnicaoBack(celula.Data.Ponto);
                    writer.Write(ponto);
                }
            }

            // MAPA PONTO (AVANCO) : Temp // PAGINA 0, seção 4
            foreach (var mapaPontoPorRPM in efi.MapaPontoTemperaturaAr.AsGenericEnumerable())
            {
                foreach (var celula in mapaPontoPorRPM.AsGenericEnumerable())
                {
                    var ponto = CoercePontoIgnicaoBack(celula.Data.Ponto);
                    writer.Write(ponto);
                }
            }

            // MAPA PONTO (AVANCO) : TPS // PAGINA 0, seção 5
            foreach (var mapaPontoPorRPM in efi.MapaPontoTPS.AsGenericEnumerable())
            {
                foreach (var celula in mapaPontoPorRPM.AsGenericEnumerable())
                {
                    var ponto = CoercePontoIgnicaoBack(celula.Data.Ponto);
                    writer.Write(ponto);
                }
            }

            // --- PAGINA 0, seção 6 e 7
            // MAPA TEMPO DE INJEÇÃO
            // Mapa Injeção TPS 1 e 2
            foreach (var mapaTempoDeInjecaoPorRPM in efi.MapaInjecaoTPSCollection[0].AsGenericEnumerable())
            {
                foreach (var celula in mapaTempoDeInjecaoPorRPM.AsGenericEnumerable())
                {
                    var tempoInjecaoTps = CoerceTempoInjecaoBack(celula.Data.Tempo);
                    writer.Write(tempoInjecaoTps);
                }
            }
            // Index 1 follows index 0 directly, but index 2 of this collection is written only in
            // section 38 much further down. The collection must therefore hold at least three
            // maps.
            foreach (var mapaTempoDeInjecaoPorRPM in efi.MapaInjecaoTPSCollection[1].AsGenericEnumerable())
            {
                foreach (var celula in mapaTempoDeInjecaoPorRPM.AsGenericEnumerable())
                {
                    var tempoInjecaoTps = CoerceTempoInjecaoBack(celula.Data.Tempo);
                    writer.Write(tempoInjecaoTps);
                }
            }


            // Mapa Injeção MAP 1 e 2
            foreach (var mapaTempoDeInjecaoPorRPM in efi.MapaInjecaoMAPCollection[0].AsGenericEnumerable())
            {
                foreach (var celula in mapaTempoDeInjecaoPorRPM.AsGenericEnumerable())
                {
                    var tempoInjecaoMap = CoerceTempoInjecaoBack(celula.Data.Tempo);
                    writer.Write(tempoInjecaoMap);
                }
            }
            // As with the TPS maps, indexes 0 and 1 are written here and index 2 only in section
            // 39, so this collection also needs at least three maps.
            foreach (var mapaTempoDeInjecaoPorRPM in efi.MapaInjecaoMAPCollection[1].AsGenericEnumerable())
            {
                foreach (var celula in mapaTempoDeInjecaoPorRPM.AsGenericEnumerable())
                {
                    var tempoInjecaoMap = CoerceTempoInjecaoBack(celula.Data.Tempo);
                    writer.Write(tempoInjecaoMap);
                }
            }


            //Mapa Injeção Temperatura Motor // PAGINA 0, seção 8
            foreach (var mapaTemperaturaMotor in efi.MapaInjecaoTemperaturaMotor.AsGenericEnumerable())
            {
                foreach (var celula in mapaTemperaturaMotor.AsGenericEnumerable())
                {
                    // The engine temperature, air temperature, RPM, TPS and MAP correction tables
                    // all go through CoercePorcentagemBack and share its encoding. The injection
                    // time tables above use CoerceTempoInjecaoBack instead.
                    var correcaoTemperaturaMotor = CoercePorcentagemBack(celula.Data.Porcentagem);
                    writer.Write(correcaoTemperaturaMotor);
                }
            }


            //Mapa Injeção Temperatura Ar // PAGINA 0, seção 9
            foreach (var mapaTemperaturaAr in efi.MapaInjecaoTemperaturaAr.AsGenericEnumerable())
            {
                foreach (var celula in mapaTemperaturaAr.AsGenericEnumerable())
                {
                    var correcaoTemperaturaMotor = CoercePorcentagemBack(celula.Data.Porcentagem);
                    writer.Write(correcaoTemperaturaMotor);
                }
            }

            //MAPA CORRECAO INJECAO RPM // PAGINA 0, seção 10
            foreach (var mapaCorrecaoInjecaoRpm in efi.CorrecaoInjecaoRPM.AsGenericEnumerable())
            {
                foreach (var celula in mapaCorrecaoInjecaoRpm.AsGenericEnumerable())
                {
                    var correcaoRPM = CoercePorcentagemBack(celula.Data.Porcentagem);
                    writer.Write(correcaoRPM);
                }
            }

            // CORRECAO SONDA // PAGINA 0, seção 11
            writer.Write((byte)0x01);// TIPO SONDA 0x01 um fio largura bi ou 0x02 dois fios banda larga
            // The sensor type byte above is the literal 0x01 whatever SensorSonda.Choice holds.
            // Only the four corrections are coerced; DadoExtra and CorrecaoMaxima are copied as
            // stored, with widths set by their property types.
            writer.Write(CoerceSondaMapaBack(efi.CorrecaoSonda.Correcao1));
            writer.Write(CoerceSondaMapaBack(efi.CorrecaoSonda.Correcao2));
            writer.Write(CoerceSondaMapaBack(efi.CorrecaoSonda.Correcao3));
            writer.Write(CoerceSondaMapaBack(efi.CorrecaoSonda.Correcao4));
            writer.Write(efi.CorrecaoSonda.DadoExtra);
            writer.Write(efi.CorrecaoSonda.CorrecaoMaxima);

            //MAPA CORRECAO BATERY
            // PAGINA 0, seção 12
            foreach (var mapaTempoCorrecao in efi.CorrecaoInjecaoBateria.AsGenericEnumerable())
            {
                foreach (var celula in mapaTempoCorrecao.AsGenericEnumerable())
                {
                    // Battery correction cells are read from Data.Tempo like the injection maps,
                    // but they use their own CoerceCorrecaoBateriaBack encoding.
                    var correcaoBateriaInjecao = CoerceCorrecaoBateriaBack(celula.Data.Tempo);
                    writer.Write(correcaoBateriaInjecao);
                }
            }
            //MAPA CORRECAO TPS // PAGINA 0, seção 13
            foreach (var mapaCorrecaoInjecaoTps in efi.CorrecaoInjecaoTPS.AsGenericEnumerable())
            {
                foreach (var celula in mapaCorrecaoInjecaoTps.AsGenericEnumerable())
                {
                    var correcaoRPM = CoercePorcentagemBack(celula.Data.Porcentagem);
                    writer.Write(correcaoRPM);
                }
            }

            //TIMER INICIAL 
            //INJECAO PARTIDA // PAGINA 0, seção 14 e 15
            writer.Write(CoerceTempoInjecaoPartidaBack(efi.InjecaoPartida.PartidaFrio));
            // Cold start is written before hot start, and the hot-start temperature threshold
            // follows in section 16.
            writer.Write(CoerceTempoInjecaoPartidaBack(efi.InjecaoPartida.PartidaQuente));

            //TEMPERATURA INJECAO PARTIDA QUENTE // PAGINA 0, seção 16
            writer.Write(CoerceTemperaturaBack(efi.InjecaoPartida.TemperaturaQuente));
            //CONTROLE TEMPERATURA // PAGINA 0, seção 17 e 18

            writer.Write(CoerceTemperaturaBack(efi.Eletroventilador.Estagios[0].TemperaturaAtivacao.Graus));
            // The fan stage 0 thresholds sit here, while the stage 1 thresholds come after the
            // check-control warnings further down. Eletroventilador.Estagios therefore needs at
            // least two entries, and the two stages are not adjacent in the image.
            writer.Write(CoerceTemperaturaBack(efi.Eletroventilador.Estagios[0].TemperaturaDesativacao.Graus)); ;

            // TIMER INICIAL : CONFIGURANDO os INTERVALOS
            writer.Write(CoerceMarchaLentaPartidaBack(efi.ControleMarchaLenta.TempoAcionamentoPartida)); // // PAGINA 0, seção 19
            writer.Write(CoerceMarchaLentaTemperaturaBackToByte(efi.ControleMarchaLenta.TemperaturaAtivacao)); // // PAGINA 0, seção 20


            //MARCHA LENTA // PAGINA 0, seção 21
            writer.Write(efi.ControleMarchaLenta.RPMAtivacao);
            // The activation RPM, retest interval and enrichment are copied as stored, with no
            // coercion.
            writer.Write(efi.ControleMarchaLenta.IntervaloRetesteRotacao);
            writer.Write(efi.ControleMarchaLenta.Enriquecimento);

            //INJECAO RAPIDA // PAGINA 0, seção 22
            writer.Write(CoercePulsoMaximoBack(efi.InjecaoRapida.PulsoMaximo));
            // Only PulsoMaximo is converted; the other quick-injection fields are copied as
            // stored.
            writer.Write(efi.InjecaoRapida.PulsoTotal);
            writer.Write(efi.InjecaoRapida.RPM);
            writer.Write(efi.InjecaoRapida.MotorFrio);

            //CONFIGURACOES INJECAO E IGNICAO E BOOLEANAS // PAGINA 0, seção 23
            writer.Write(CoerceTipoInjecaoMotorBack(efi.ConfiguracoesInjecao.TipoInjecaoMotor));
            writer.Write(CoerceModoInjecaoBack(efi.ConfiguracoesInjecao.ModoInjecao));
            writer.Write(CoercePressaoMaximaTurboBack(efi.ConfiguracoesInjecao.PressaoMaximaTurbo));
            // The cylinder count comes from the ignition settings, although it sits among the
            // injection fields of section 23.
            writer.Write(efi.ConfiguracoesIgnicao.NumeroCilindros);
            writer.Write(CoerceTempoBack(efi.ConfiguracoesInjecao.DeadTimeInjetores));

            // CORTE DESACELERACAO // PAGINA 0, seção 24
            var valorCorteDesaceleracao = CoerceAtrasoCorteTpsBack(efi.CorteDesaceleracao.AtrasoCorteTPS);
            var valorCorteDesaceleracaoRPM = efi.CorteDesaceleracao.RotacaoCorteTPS;
            writer.Write(valorCorteDesaceleracaoRPM);
            writer.Write(valorCorteDesaceleracao);

            //MARCHA LENTA PONTO MAXIMO PAGINA 0, seção 27
            writer.Write(CoerceMarchaLentaPontoBack(efi.ControleMarchaLenta.AtuacaoPontoMaximo));

            // CONFIGURACOES IGNICAP  COM TIPOS DIVERSOS // PAGINA 0, seção 28
            writer.Write(CoerceDwellInicialBack(efi.ConfiguracoesIgnicao.DwellInicial));
            writer.Write(CoerceDwellFinalBack(efi.ConfiguracoesIgnicao.DwellFinal));
            writer.Write(CoerceTipoIgnicaoBack(efi.ConfiguracoesIgnicao.TipoIgnicao));
            // SensorSonda.Choice feeds both this packed byte and configuracoes2 below, so the
            // probe selection reaches the image through two bytes.
            var configuracoes = CoerceConfiguracoesBack(efi.ConfiguracoesInjecao.TipoMarchaLenta, efi.ConfiguracoesInjecao.TipoInjecaoRapida,
                efi.ConfiguracoesInjecao.TipoBancoInjetores, efi.ConfiguracoesIgnicao.SinalIgnicao, efi.SensorSonda.Choice,
                efi.SensorTemperaturaMotor.Choice, efi.SensorTemperaturaAr.Choice); // agrupa em unico byte os valores
            writer.Write(configuracoes);

            writer.Write(CoerceJanelaDistribuidorBack(efi.ConfiguracoesIgnicao.JanelaDistribuidor)); // // PAGINA 0, seção 29
            writer.Write(efi.ConfiguracoesInjecao.RotacaoMaxima);
            writer.Write(efi.CheckControl.RotacaoShiftLight);
            writer.Write(efi.ConfiguracoesInjecao.TpsOffsetBaixo);
            writer.Write(efi.ConfiguracoesInjecao.TpsOffsetAlto);
            writer.Write(CoerceAjusteDistribuidorBack(efi.ConfiguracoesIgnicao.AjusteDistribuidor));
            writer.Write(CoerceModoLimitadorRotacaoBack(efi.LimitadorRotacao.ModoLimitadorRotacao));
            writer.Write((byte)0x00);// restante da PAGINA 0, seção 29

            //LIMITADOR DE ROTACAO E CORTE DE ARRANCADA // PAGINA 0, seção 30
            writer.Write(efi.LimitadorRotacao.RotacaoCorte);
            writer.Write(efi.CorteArrancada.RotacaoCorte);
            writer.Write(CoercePontoIgnicaoBack(efi.CorteArrancada.PontoIgnicao));
            writer.Write(efi.CorteArrancada.AtivacaoCorrecoes);
            // The enrichment encoding depends on device and versao, which is why both are passed
            // into this method. The nitro and warm-up cut enrichments use the same helper.
            writer.Write(CoerceEnriquecimentoVersaoBack(device, versao, efi.CorteArrancada.Enriquecimento));
            // This padding byte closes section 30. Like the other literal zero bytes, it holds a
            // fixed slot so that later fields keep their positions.
            writer.Write((byte)0x00);

            //DEBOUNCE (TEMPO MINIMO)RPM/TEMPORAL CORTE ARRANCADA PAGINA 0, seção 31, 32 e 33
            var rotacoesCorteArrancada = new ushort[NumEstagiosCorteArrancadaRpm];
            // The array length comes from NumEstagiosCorteArrancadaRpm and indexes 0 to 2 are
            // filled, so that constant must be at least 3. Any further entries stay zero and are
            // still written.
            rotacoesCorteArrancada[0] = efi.CorteArrancada.RotacaoInicioControle;
            rotacoesCorteArrancada[1] = efi.CorteArrancada.RotacaoFinalEstagio1;
            rotacoesCorteArrancada[2] = efi.CorteArrancada.RotacaoFinalControle;
            writer.Write(rotacoesCorteArrancada);

            // The stage times use the same length constant and stage order as the RPM array, so
            // entry i of one pairs with entry i of the other. All RPMs are written before all
            // times.
            var temposCorteArrancada = new byte[NumEstagiosCorteArrancadaRpm];
            temposCorteArrancada[0] = CoerceTempoCorteArracandaBack(efi.CorteArrancada.TempoInicial);
            temposCorteArrancada[1] = CoerceTempoCorteArracandaBack(efi.CorteArrancada.TempoFinalEstagio1);
            temposCorteArrancada[2] = CoerceTempoCorteArracandaBack(efi.CorteArrancada.TempoFinal);
            writer.Write(temposCorteArrancada);
            writer.Write((byte)0x00);

            // PAGINA 0, seção 34 e 35 AJUSTE RAPIDO DO MAPA DE INJECAO
            writer.Write(CoerceAjusteRapidoInjecaoBack(efi.AjusteRapidoInjecao.BancaA));
            // Bank A is written before bank B, both through the same quick-adjust coercion.
            writer.Write(CoerceAjusteRapidoInjecaoBack(efi.AjusteRapidoInjecao.BancaB));

            //AJUSTE RAPIDO DE IGNICAO // PAGINA 0, seção 36

            writer.Write(CoercePontoIgnicaoBack(efi.AjusteRapidoIgnicaoTotal.Ponto));

            //SENSOR EXTERNO e AJUSTE // PAGINA 0, seção 37
            writer.Write((byte)efi.SensorExterno1.Choice);
            // Each external sensor writes its Choice cast to one byte, then its Ajuste as stored.
            // Sensors 2 and 3 repeat this pair further down, and all three PressaoMaxima values
            // come much later in page 1.
            writer.Write(efi.SensorExterno1.Ajuste);

            // Agrupa em unico byte os booleanos
            var configuracoes2 = CoerceConfiguracoes2Back(efi.ConfiguracoesInjecao.TipoMapaInjecao, efi.ConfiguracoesIgnicao.SensorRodaFonica,
                efi.ConfiguracoesIgnicao.BordaFaseComando, efi.ConfiguracoesIgnicao.TipoSaidaIgnicao, efi.AntiLag.Ativo, efi.SensorSonda.Choice,
                efi.ControleMarchaLenta.ArCondicionadoAtivado, efi.CorteArrancada.IniciarDataLogger);
            writer.Write(configuracoes2);
            writer.Write(CoerceAntiLagPressaoMinimaBack(efi.AntiLag.PressaoMinima));
            writer.Write(efi.AntiLag.RotacaoMinima);

            // Progress calls are not given the writer and add no bytes, so moving them does not
            // change the image.
            NotifyProgress(progress, progressFactory, 70);

            writer.Write(CoerceAntiLagTempoMaximoAtivacaoBack(efi.AntiLag.TempoMaximoAtivacao));
            writer.Write((byte)0x00); // reservado 
            writer.Write(CoercePontoIgnicaoBack(efi.AntiLag.PontoIgnicao));
            writer.Write(CoerceInjecaoLagBack(efi.AntiLag.TempoInjecao));
            // AlinhamentoRoda is written as stored, while the first-tooth alignment and cam phase
            // go through their own coercions.
            writer.Write(efi.ConfiguracoesIgnicao.AlinhamentoRoda);
            writer.Write(CoerceAlinhamentoPrimeiroDenteBack(efi.ConfiguracoesIgnicao.AlinhamentoPrimeiroDente));
            writer.Write(CoerceFaseComandoBack(efi.ConfiguracoesIgnicao.FaseComando));
            writer.Write((byte)0x00); // reservado 

            writer.Write(efi.CheckControl.AvisoExcessoRotacao);
            writer.Write(CoerceAvisoExcessoPressaoBack(efi.CheckControl.AvisoExcessoPressao));
            writer.Write(CoerceTemperaturaBack(efi.CheckControl.AvisoTemperaturaMotor));
            writer.Write(efi.CheckControl.AvisoInjetorAberto);
            // This is the second fan stage; stage 0 was written in sections 17 and 18.
            writer.Write(CoerceTemperaturaBack(efi.Eletroventilador.Estagios[1].TemperaturaAtivacao.Graus));
            writer.Write(CoerceTemperaturaBack(efi.Eletroventilador.Estagios[1].TemperaturaDesativacao.Graus));

            writer.Write((byte)0x00); // reservado 

            writer.Write(efi.CorteAquecimento.RotacaoCorte);
            writer.Write((byte)efi.SensorExterno2.Choice);
            writer.Write(efi.SensorExterno2.Ajuste);
            writer.Write((byte)efi.SensorExterno3.Choice);
            writer.Write(efi.SensorExterno3.Ajuste);
            // The nitro timing retard reuses CoercePontoIgnicaoBack, and its enrichment uses the
            // version-aware helper.
            writer.Write(CoercePontoIgnicaoBack(efi.Nitro.AtrasoPonto));
            writer.Write(CoerceEnriquecimentoVersaoBack(device,versao,efi.Nitro.Enriquecimento));
            // Booster mode is cast to one byte. Each of the three stages then writes pressure,
            // time and RPM in that order, so Booster.Estagios must hold at least three entries.
            writer.Write((byte)efi.Booster.Modo);
            writer.Write(CoercePressaoBoosterBack(efi.Booster.Estagios[0].Pressao));
            writer.Write(CoerceTempoBoosterBack(efi.Booster.Estagios[0].Tempo));
            writer.Write(efi.Booster.Estagios[0].RPM);
            writer.Write(CoercePressaoBoosterBack(efi.Booster.Estagios[1].Pressao));
            writer.Write(CoerceTempoBoosterBack(efi.Booster.Estagios[1].Tempo));
            writer.Write(efi.Booster.Estagios[1].RPM);
            writer.Write(CoercePressaoBoosterBack(efi.Booster.Estagios[2].Pressao));
            writer.Write(CoerceTempoBoosterBack(efi.Booster.Estagios[2].Tempo));
            writer.Write(efi.Booster.Estagios[2].RPM);
            writer.Write(efi.ComandoVariavel.Rotacao);
            writer.Write(efi.ComandoVariavel.AtivarTPSEm);

            // Agrupa em unico byte os valores
            var configuracoes3 = CoerceConfiguracoes3Back(device, versao, efi.ConfiguracoesInjecao.SaidaBanca3, efi.ConfiguracoesIgnicao.SaidaIgnicao,
                efi.ConfiguracoesIgnicao.BordaSensorRotacao, efi.Eletroventilador.Estagios[0].AcionamentoArCondicionado, efi.Eletroventilador.Estagios[1].AcionamentoArCondicionado,
                efi.Booster.Acionamento);

            // configuracoes3 is the only packed byte whose helper also receives device and versao,
            // so its packing may depend on the firmware version.
            writer.Write(configuracoes3);
            writer.Write((byte)0x00);//resevado 
            writer.Write((byte)0x00);//resevado


            //MAPA INJECAO POR TPS // PAGINA 0, seção 38
            foreach (var mapaPulsoporTPS in efi.MapaInjecaoTPSCollection[2].AsGenericEnumerable())
            {
                foreach (var celula in mapaPulsoporTPS.AsGenericEnumerable())
                {
                    // The third TPS and MAP maps use the same injection time coercion as the first
                    // two, but they sit after the packed configuration bytes instead of next to
                    // them.
                    writer.Write(CoerceTempoInjecaoBack(celula.Data.Tempo));
                }
            }

            //MAPA INJECAO POR MAP // PAGINA 0, seção 39
            foreach (var mapaPulsoporMAP in efi.MapaInjecaoMAPCollection[2].AsGenericEnumerable())
            {
                foreach (var celula in mapaPulsoporMAP.AsGenericEnumerable())
                {
                    writer.Write(CoerceTempoInjecaoBack(celula.Data.Tempo));
                }
            }

            // This check-control option sits between the maps and the after-start correction
            // rather than with the other warnings.
            writer.Write(CoerceDesligarMotorPressaoOleoMenorBack(efi.CheckControl.DesligarMotorPressaoOleoMenor));
            //CORRECAO INJECAOA APOS PARTIDA PAGINA 0, seção 40 - final da pagina 0
            writer.Write(efi.CorrecaoInjecaoAposPartida.ManterPor);
            // This progress report falls between the two after-start fields and has no effect on
            // the bytes written.
            NotifyProgress(progress, progressFactory, 90);
            writer.Write(efi.CorrecaoInjecaoAposPartida.Enriquecimento);

            // PAGINA 1, seção 42
            //CONFIGURACOES FONICA E SETOR DE DENTESR E FALHAS  
            //NUMERO DE DENTES E FALHAS
            writer.Write(efi.ConfiguracoesIgnicao.NumeroDentesFonica);
            // The tooth and missing-tooth counts open page 1 and are followed by a zero byte.
            writer.Write(efi.ConfiguracoesIgnicao.NumeroFalhasFonica);
            writer.Write((byte)0x00);

            // CONTROLE TRACAO PONTO PAGINA 1, seção 43
            //PONTO   
            writer.Write(efi.ControleTracaoPonto.Estagios.Select(n => CoercePontoIgnicaoBack(n.Correcao)).ToArray());
            //LISTA DE TEMPO TRACAO PONTO
            writer.Write(efi.ControleTracaoPonto.Estagios.Select(n => CoerceTempoControleTracaoPontoBack(n.Tempo)).ToArray());
            // All stage corrections are written first, then all stage times, one entry per
            // Estagios item in the same order. The number of stages therefore sets the length of
            // both lists.
            writer.Write((byte)0x00);

            //DATALOGGER
            writer.Write(efi.CorteArrancada.RPMIniciarDataLogger);

            //CONTROLE TRACAO PONTO PAGINA 1, seção 44
            //MAXIMO DESRRACIONAMENTO
            writer.Write(CoerceSpeedBackToByte(efi.ControleTracaoPonto.MaximoDestracionamento, 0, 1, 0));

            //CONTROLE TRACAO PONTO PAGINA 1, seção 45
            //ATRASO PONTO
            writer.Write(efi.ControleTracaoPonto.AtrasoPonto);

            //VELOCIDADE MINIMA PONTO PAGINA 1, seção 46 nota: neste caso nao eh getAsRotacao e convert
            writer.Write(CoerceSpeedBackToByte(efi.ControleTracaoPonto.VelocidadeMinimaPonto, 0, 1, 0));
            // Maximum slip and minimum speed go through CoerceSpeedBackToByte with the same extra
            // arguments, with the raw retard between them and a zero byte after.
            writer.Write((byte)0x00);



            //CORTE AQUECIMENTO PAGINA 1, seção 47
            writer.Write(CoercePontoIgnicaoBack(efi.CorteAquecimento.PontoIgnicao));
            // The warm-up cut repeats the launch-control trio in the same order: ignition point,
            // correction activation as stored, then version-aware enrichment.
            writer.Write(efi.CorteAquecimento.AtivacaoCorrecoes);
            writer.Write(CoerceEnriquecimentoVersaoBack(device, versao, efi.CorteAquecimento.Enriquecimento));


            //ENRIQUECIMENTO 2do ESTAGIO 
            writer.Write(efi.Eletroventilador.Enriquecimento);

            //configuracoes PAGINA 1, seção 49 e 50
            //TYPE ENGINE FASE SYNC
            var configuracoes4 = CoerceConfiguracoes4Back(efi.ConfiguracoesIgnicao.SincronismoFase, efi.ConfiguracoesIgnicao.TipoMotor);
            // Sync mode and engine type are packed into one byte, followed by a zero byte.
            writer.Write(configuracoes4);
            writer.Write((byte)0x00);

            //CONTROLE TRACAO PONTO PAGINA 1, seção 51, 52
            writer.Write(efi.ControleTracaoPonto.Rotacao);
            // The traction control RPM is written as stored and the mode through its own coercion.
            writer.Write(CoerceModoControleTracaoPontoBack(efi.ControleTracaoPonto.Modo));



            // The launch and warm-up TPS thresholds are copied as stored and written back to back.
            writer.Write(efi.CorteArrancada.TPS);
            writer.Write(efi.CorteAquecimento.TPS);

            //COMANDO VARIAVEL PAGINA 1, seção 55
            writer.Write(CoerceComandoVariavelFrequenciaBack(efi.ComandoVariavel.Frequencia));

            //Velocidade detracacao
            writer.Write(CoerceTracaoTempoTrocaBack(efi.ControleTracaoPonto.TempoTroca));



            //Sensibilidade Sensor de Rotacao
            writer.Write(efi.ConfiguracoesIgnicao.SensibilidadeSensorRotacao);

            // PAGINA 1 // seção 59
            // MAPA DE DEFASAGEM // defasagens precisa zero ou um valor
            writer.Write(CovertMapaDefasagemBack<RPM, RPM>(efi.MapaDefasagem));


            // The CAN panel type is cast to one byte.
            writer.Write((byte)(efi.PainelCan.TipoPainelCan));

            // IsVersaoAnterior picks the branch from device and versao. For older firmware each
            // PressaoMaxima is multiplied by 10 and cast to a byte, so 12 is stored as 120 and
            // only products within 0 to 255 survive. For newer firmware the property is written
            // with the overload for its declared type.
            if (IsVersaoAnterior(device, versao))
            {
                writer.Write((byte)(efi.SensorExterno1.PressaoMaxima * 10));
                writer.Write((byte)(efi.SensorExterno2.PressaoMaxima * 10));
                writer.Write((byte)(efi.SensorExterno3.PressaoMaxima * 10));
            }
            else
            {
                writer.Write(efi.SensorExterno1.PressaoMaxima);
                writer.Write(efi.SensorExterno2.PressaoMaxima);
                writer.Write(efi.SensorExterno3.PressaoMaxima);
            }


            //MAPA TEMPINJECAO RPM
            ushort[] arrayMapaInjecaoRPM =
                efi.MapaInjecaoTPSCollection.First().AsGenericEnumerable().Select(n => n.Linha).Select(n => CoerceRotacaoBack(n.Rotacoes)).ToArray();
            // The axes are taken only from the first map of each collection. Here the rows' Linha
            // values of the first TPS map give the RPM axis, one coerced entry per row. The
            // breakpoints of the other maps are never written.
            writer.Write(arrayMapaInjecaoRPM);

            //MAPA TEMPINJECAO TPS
            ushort[] arrayMapaInjecaoTPS =
                efi.MapaInjecaoTPSCollection.First().AsGenericEnumerable().First().AsGenericEnumerable().Select(n => n.Carga).Select(n => CoerceTpsBack(n.Porcentagem)).ToArray();
            // The TPS axis comes from the Carga of each cell in the first row of the first TPS
            // map. First throws InvalidOperationException if the collection or that map is empty.
            writer.Write(arrayMapaInjecaoTPS);

            //MAPA TEMPINJECAO MAP
            ushort[] arrayMapaInjecaoMAP =
               efi.MapaInjecaoMAPCollection.First().AsGenericEnumerable().First().AsGenericEnumerable().Select(n => n.Carga).Select(n => CoerceEscalaPressaoBackToUshort(n.Pressao)).ToArray();
            // The MAP axis is read the same way, from the pressures of the first row of the first
            // MAP map.
            writer.Write(arrayMapaInjecaoMAP);

            //MAPA CORRECAO TEMPERATURA MOTOR
            ushort[] arrayCorrecaoTemperaturaMotor =
                efi.MapaInjecaoTemperaturaMotor.AsGenericEnumerable().First().AsGenericEnumerable().Select(n => n.Carga).Select(n => CoerceEscalaTemperaturaBackToUshort(n.Graus)).ToArray();
            // The engine temperature axis comes from the first row of the engine temperature
            // correction map.
            writer.Write(arrayCorrecaoTemperaturaMotor);

            writer.Write(CoerceTempoInjecaoRapidaBack(efi.InjecaoRapida.TempoInjecaoRapida));
            writer.Write(efi.InjecaoRapida.VariacaoCargaRapida);
            writer.Write(CoerceDesligarMotorAposTwoStepBack(efi.CorteArrancada.DesligarMotorAposTwoStep));
            // A zero byte follows the two-step shutdown option.
            writer.Write((byte)0x00);

            writer.Write(efi.LimitadorRotacao.PreCorteLimitadorRpm);
            // The pre-cut RPM is copied as stored, while the pre-cut time goes through its
            // coercion.
            writer.Write(CoercePreCorteLimitadorTempoBack(efi.LimitadorRotacao.PreCorteLimitadorTempo));
            writer.Write(efi.AntiLag.AntiLagTpsAtivacao);
            // The MAP correction table uses the same percentage coercion as the other correction
            // tables and is the last table in the image.
            foreach (var mapaPulsoporMAP in efi.CorrecaoInjecaoMAP.AsGenericEnumerable())
            {
                foreach (var celula in mapaPulsoporMAP.AsGenericEnumerable())
                {
                    writer.Write(CoercePorcentagemBack(celula.Data.Porcentagem));
                }
            }
            // The post two-step correction goes through CoerceEnriquecimentoComNegativoBack rather
            // than the percentage helper used by the tables.
            writer.Write(CoerceEnriquecimentoComNegativoBack(efi.CorteArrancada.PosTwoStepCorrecaoInjecao));
            writer.Write(efi.CorteArrancada.PosTwoStepTempo);
            // Extra is appended after every fixed field only when it is not null, so the image
            // length depends on it. A null Extra ends the image at PosTwoStepTempo.
            if (efi.Extra != null)
                writer.Write(efi.Extra);

            // The final progress report comes after the last byte has been written.
            NotifyProgress(progress, progressFactory, 100);
        }
    }

}
