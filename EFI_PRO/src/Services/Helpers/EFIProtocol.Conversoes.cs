/*
 * Converts between the module's raw integer fields and the application's values. Most numbers
 * follow one linear rule, value = (raw − somador) / divisor, and go back as value × divisor +
 * somador, rounded. Pressures, temperatures and speeds also pass through the unit chosen in
 * EFISettings. Flag bytes pack several settings, one per bit position: GetBit unpacks them, and
 * Bit together with shifts packs them. A few encodings depend on the device and module version, as
 * decided by IsVersaoAnterior. The same code also reads and writes the fixed-size gauge and
 * parameter records and the datalogger stream built from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using EFI_PRO.Graph;
using EFI_PRO.Model;
using EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Settings;
using Semver;
using StreamExtensions;

namespace EFI_PRO.Services.Helpers
{
    internal partial class EFIProtocol
    {
        #region Versões
        /// <summary>
        /// Abaixo destas versões o módulo guarda a pressão máxima dos sensores externos multiplicada
        /// por 10 e o enriquecimento como um byte com sinal.
        /// </summary>
        public static readonly SemVersion VersaoPressaoMaximaMaiorEFI = new SemVersion(2, 17, 0);

        /// <summary>
        /// Threshold for IsdDtcV2, compared separately from the one for EfiProV2 and EfiLightV2.
        /// </summary>
        public static readonly SemVersion VersaoPressaoMaximaMaiorDTC = new SemVersion(2, 17, 0);

        public static bool IsVersaoAnterior(AlmetoDevice device, SemVersion versao)
        {
            // A missing version counts as earlier. For EfiProV2, 2.16.9 is earlier and 2.17.0 is
            // not; once a version is known, devices other than the three listed are never earlier.
            return versao == null
                || ((device == AlmetoDevice.EfiProV2 || device == AlmetoDevice.EfiLightV2) && versao.ComparePrecedenceTo(VersaoPressaoMaximaMaiorEFI) < 0)
                || (device == AlmetoDevice.IsdDtcV2 && versao.ComparePrecedenceTo(VersaoPressaoMaximaMaiorDTC) < 0);
        }
        #endregion

        public static void NotifyProgress<T>(IProgress<T> progress, Func<int, T> progressFactory, int percent)
        {
            // A null progress makes this a no-op; progressFactory turns the percentage into
            // whatever type the listener takes.
            if (progress != null)
                progress.Report(progressFactory(percent));
        }

        #region Campo bruto <-> valor
        private static decimal FromRaw(int raw, int somador, int divisor)
        {
            // Example: with somador 0 and divisor 100, raw 1385 gives 13.85. The division is done
            // in decimal, not integer, so the fraction is kept.
            return (decimal)(raw - somador) / divisor;
        }

        private static byte ToByte(decimal valor, int somador, int divisor)
        {
            // Inverse of FromRaw. Math.Round on decimal rounds halves to even (12.5 → 12). The
            // result is not clamped, so callers must keep the scaled value within the field's
            // width.
            return (byte)(int)Math.Round(valor * divisor + somador);
        }

        private static ushort ToUshort(decimal valor, int somador, int divisor)
        {
            return (ushort)(int)Math.Round(valor * divisor + somador);
        }

        private static decimal PressaoFromRaw(int raw, int somador, int divisor)
        {
            // Scales the raw field, then converts it to the display unit in EFISettings; the
            // matching Back methods call ToBar before scaling.
            return EFISettings.Default.GetPressure(FromRaw(raw, somador, divisor));
        }

        private static decimal TemperaturaFromRaw(int raw, int somador)
        {
            // Temperatures have no divisor here: only the offset is removed before EFISettings
            // converts the value, and the Back methods call ToCelsius before scaling.
            return EFISettings.Default.GetTemperature(raw - somador);
        }

        private static int GetBit(byte valor, int posicao)
        {
            // Example: GetBit(0b00010100, 2) = 1 and GetBit(0b00010100, 3) = 0.
            return (valor >> posicao) & 1;
        }

        private static int Bit(bool ligado, int posicao)
        {
            // Bit(true, 3) = 8; several results are OR-ed together to build one flag byte.
            return ligado ? 1 << posicao : 0;
        }

        private static sbyte EnriquecimentoFromRaw(AlmetoDevice device, SemVersion versao, byte raw)
        {
            // Earlier versions store a plain signed byte (200 reads as −56); later ones store an
            // offset value, so the same byte decodes differently by version.
            // CoerceEnriquecimentoVersaoBack is the inverse.
            return IsVersaoAnterior(device, versao) ? (sbyte)raw : (sbyte)(raw - SomadorCorteArrancadaEnriquecimento);
        }
        #endregion

        #region Escalas
        public static List<RPM> ConvertLinhasRotacao(ushort[] raw)
        {
            // RPM rows are taken as they are, with no scaling.
            return raw.Select(n => new RPM(n)).ToList();
        }

        public static List<TPS> ConvertColunasTps(ushort[] raw)
        {
            return raw.Select(n => new TPS(FromRaw(n, SomadorTps, DivisorTps))).ToList();
        }

        public static List<MAP> ConvertColunasMap(ushort[] raw)
        {
            // Each column also carries the current pressure unit, so it is shown in that unit.
            return raw.Select(n => new MAP(PressaoFromRaw(n, SomadorEscalaPressao, DivisorEscalaPressao)) { ValueUnit = (MAP.Unit)EFISettings.Default.PressureUnit }).ToList();
        }

        public static List<Temperatura> ConvertColunasTemperatura(ushort[] raw)
        {
            // Temperature columns likewise carry the current temperature unit.
            return raw.Select(n => new Temperatura(TemperaturaFromRaw(n, SomadorEscalaTemperatura)) { ValueUnit = EFISettings.Default.TemperatureUnit }).ToList();
        }

        /// <summary>
        /// A escala da correção por bateria não vem do módulo: uma coluna por volt, a partir do mínimo.
        /// </summary>
        public static List<Bateria> ConvertColunasBateria()
        {
            // With NumColunasBateria columns, the last one is MinimoTensao + NumColunasBateria − 1
            // volts.
            return Enumerable.Range(0, NumColunasBateria).Select(n => new Bateria(Bateria.MinimoTensao + n)).ToList();
        }
        #endregion

        #region Mapas
        private static IMapa<TData, TCarga, RPM> CriarMapa<TData, TCarga>(IList<RPM> linhas, IList<TCarga> cargas, Func<int, int, TData> valor)
        {
            // Cells are filled row by row; valor receives the row and column index, matching
            // valores[l, c] in the callers.
            var mapa = new Mapa<TData, TCarga, RPM>();
            for (int l = 0; l < linhas.Count; l++)
                for (int c = 0; c < cargas.Count; c++)
                    mapa[linhas[l], cargas[c]] = valor(l, c);
            return mapa;
        }

        private static IMapa<TData, TCarga, RPM> CriarMapaLinhaUnica<TData, TCarga>(IList<TCarga> cargas, Func<int, TData> valor)
        {
            // The single row is keyed by a default-constructed RPM, so one-dimensional curves use
            // the same map type as two-dimensional tables.
            return CriarMapa(new[] { new RPM() }, cargas, (l, c) => valor(c));
        }

        public static IMapa<OperablePontoIgnicao, TCarga, RPM> ConvertToMapaIgnicao<TCarga>(IList<TCarga> cargas, ushort[] valores)
        {
            // valores needs at least one entry per column; an index past its end throws.
            return CriarMapaLinhaUnica(cargas, c => new OperablePontoIgnicao(CoercePontoIgnicao(valores[c])));
        }

        public static IMapa<OperablePontoIgnicao, RPM, RPM> ConvertToMapaSimplificadoIgnicao(IList<RPM> cargas, decimal[] pontos)
        {
            // Takes points already in degrees, unlike ConvertToMapaIgnicao, which scales raw
            // values.
            return CriarMapaLinhaUnica(cargas, c => new OperablePontoIgnicao(pontos[c]));
        }

        public static IMapa<AlternableTempoInjecao, TCarga, RPM> ConvertToMapaInjecao<TCarga>(IList<RPM> linhas, IList<TCarga> cargas, ushort[,] valores)
        {
            return CriarMapa(linhas, cargas, (l, c) => new AlternableTempoInjecao(FromRaw(valores[l, c], SomadorTempoInjecao, DivisorTempoInjecao)));
        }

        public static IMapa<AlternableTempoInjecao, TCarga, RPM> ConvertToMapaInjecaoPwm<TCarga>(IList<RPM> linhas, IList<TCarga> cargas, ushort[,] valores)
        {
            // The type arguments are written out because the lambda builds TempoInjecaoPwm, which
            // the map must store as AlternableTempoInjecao.
            return CriarMapa<AlternableTempoInjecao, TCarga>(linhas, cargas, (l, c) => new TempoInjecaoPwm(FromRaw(valores[l, c], SomadorTempoInjecao, DivisorTempoInjecao), true));
        }

        public static IMapa<OperableCorrecao, TCarga, RPM> ConvertToMapaCorrecao<TCarga>(IList<TCarga> cargas, byte[] valores)
        {
            // Subtracting the offset and casting to sbyte gives a signed percentage;
            // CoercePorcentagemBack adds the offset back.
            return CriarMapaLinhaUnica(cargas, c => new OperableCorrecao((sbyte)(valores[c] - SomadorPorcentagem)));
        }

        public static IMapa<OperableCorrecaoBateria, Bateria, RPM> ConvertToMapaCorrecaoBateria(IList<Bateria> cargas, byte[] valores)
        {
            return CriarMapaLinhaUnica(cargas, c => new OperableCorrecaoBateria(FromRaw(valores[c], SomadorCorrecaoBateria, DivisorCorrecaoBateria)));
        }

        /// <summary>
        /// One decimal place: a raw value 15 above the offset reads as 1.5.
        /// </summary>
        private const int DivisorCorrecaoDecimal = 10;

        /// <summary>
        /// As correções aprendidas pela sonda, por rotação e carga.
        /// </summary>
        public static IMapa<OperableCorrecaoDecimal, TCarga, RPM> ConvertToMapaCorrecaoDecimal<TCarga>(IList<RPM> linhas, IList<TCarga> cargas, ushort[,] valores)
        {
            return CriarMapa(linhas, cargas, (l, c) => new OperableCorrecaoDecimal(FromRaw(valores[l, c], SomadorCorrecaoDecimal, DivisorCorrecaoDecimal)));
        }

        public static decimal[] ConvertToPontoIgnicao(ushort[] raw)
        {
            return raw.Select(CoercePontoIgnicao).ToArray();
        }

        public static ushort[] CovertMapaDefasagemBack<TCarga, TLinha>(IMapa<OperablePontoIgnicao, TCarga, TLinha> mapa)
        {
            // Flattens the map row by row, then cell by cell in enumeration order, into one raw
            // ushort per cell.
            return mapa.AsGenericEnumerable().SelectMany(n => n.AsGenericEnumerable()).Select(n => CoercePontoIgnicaoBack(n.Data.Ponto)).ToArray();
        }
        #endregion

        #region Blocos de configuração
        public static MarchaLenta ConvertToMarchaLenta(byte partida, byte temperatura, ushort rpm, byte teste, byte enriquecimento, byte ponto, byte configuracoes2)
        {
            // Only the air-conditioning flag comes from configuracoes2; rpm, teste and
            // enriquecimento pass through unscaled.
            return new MarchaLenta(FromRaw(partida, SomadorMarchaLentaPartida, DivisorMarchaLentaPartida), TemperaturaFromRaw(temperatura, SomadorMarchaLentaTemperatura),
                rpm, teste, enriquecimento, FromRaw(ponto, SomadorMarchaLentaPonto, DivisorMarchaLentaPonto), GetBit(configuracoes2, PosicaoBitMarchaLentaArCondicionado) == 1);
        }

        public static InjecaoRapida ConvertToInjecaoRapida(byte motorFrio, byte pulsoMaximo, byte pulsoTotal, ushort rpmMaximo, byte tempoInjecaoRapida, byte variacaoCargaRapida)
        {
            // pulsoTotal, rpmMaximo, motorFrio and variacaoCargaRapida pass through unscaled.
            return new InjecaoRapida(FromRaw(pulsoMaximo, SomadorInjecaoRapidaPulsoMaximo, DivisorInjecaoRapidaPulsoMaximo), pulsoTotal, rpmMaximo, motorFrio)
            {
                TempoInjecaoRapida = FromRaw(tempoInjecaoRapida, SomadorTempoInjecaoRapida, DivisorTempoInjecaoRapida),
                VariacaoCargaRapida = variacaoCargaRapida
            };
        }

        public static AjusteRapidoInjecao ConvertToAjusteInjecao(ushort bancaA, ushort bancaB)
        {
            // The fields are ushort but hold an offset signed value; subtracting the offset and
            // casting to sbyte recovers values below zero.
            return new AjusteRapidoInjecao
            {
                BancaA = (sbyte)(bancaA - SomadorAjusteRapidoInjecao),
                BancaB = (sbyte)(bancaB - SomadorAjusteRapidoInjecao)
            };
        }

        public static ConfiguracoesInjecao ConvertToConfiguracoesInjecao(AlmetoDevice device, SemVersion versao, ushort rotacaoMaxima, byte pressaoMaximaTurbo, byte deadTime, byte tipoMotor,
            byte configuracoes, byte modoInjecao, byte configuracoes2, byte configuracoes3, ushort tpsOffsetBaixo, ushort tpsOffsetAlto)
        {
            // The booster bit takes priority over the PWM bit, and with neither set the output is
            // ECU. CoerceConfiguracoes3Back sets at most one of the two, so a round trip keeps the
            // choice.
            var saidaBanca3 = GetBit(configuracoes3, PosicaoBitSaidaBanca3) == 1 ? SaidaBanca3.Booster
                : GetBit(configuracoes3, PosicaoBitSaidaBanca3Pwm) == 1 ? SaidaBanca3.Pwm : SaidaBanca3.ECU;

            // Several enums come from single bits of configuracoes and configuracoes2, so each can
            // only be 0 or 1 here.
            return new ConfiguracoesInjecao(rotacaoMaxima, PressaoFromRaw(pressaoMaximaTurbo, SomadorPressaoMaximoTurbo, DivisorPressaoMaximoTurbo),
                FromRaw(deadTime, SomadorTempo, DivisorTempo), (TipoInjecaoMotor)tipoMotor, (TipoMarchaLenta)GetBit(configuracoes, PosicaoBitTipoMarchaLenta),
                (TipoInjecaoRapida)GetBit(configuracoes, PosicaoBitTipoInjecaoRapida), (TipoBancoInjetores)GetBit(configuracoes, PosicaoBitTipoBancoInjetores),
                (ModoInjecao)modoInjecao, (TipoMapa)GetBit(configuracoes2, PosicaoBitTipoMapaInjecao), saidaBanca3)
            {
                TpsOffsetBaixo = tpsOffsetBaixo,
                TpsOffsetAlto = tpsOffsetAlto
            };
        }

        public static ConfiguracoesIgnicao ConvertToConfiguracoesIgnicao(byte sinalIgnicao, byte dentesFonica, byte falhasFonica, byte alinhamentoRoda, ushort alinhamentoDente,
            ushort offsetDistribuidor, ushort grauJanela, byte numeroCilindros, byte dwellInicial, byte dwellFinal, byte configuracoes2, byte faseComando, byte configuracoes,
            byte configuracoes3, byte configuracoes4, byte sensibilidadeSensorRotacao)
        {
            // The ignition flags are spread over configuracoes through configuracoes4; each Back
            // method must write every flag to the same byte and position it is read from here.
            return new ConfiguracoesIgnicao((TipoIgnicao)sinalIgnicao, dentesFonica, falhasFonica, alinhamentoRoda,
                FromRaw(alinhamentoDente, SomadorAlinhamentoPrimeiroDente, DivisorAlinhamentoPrimeiroDente),
                FromRaw(offsetDistribuidor, SomadorAjusteDistribuidor, DivisorAjusteDistribuidor),
                FromRaw(grauJanela, SomadorJanelaDistribuidor, DivisorJanelaDistribuidor), numeroCilindros,
                FromRaw(dwellInicial, SomadorDwellInicial, DivisorDwellInicial), FromRaw(dwellFinal, SomadorDwellFinal, DivisorDwellFinal),
                (SensorRodaFonica)GetBit(configuracoes2, PosicaoBitSensorRodaFonica), (FaseComando)faseComando,
                (Borda)GetBit(configuracoes3, PosicaoBitBordaSensorRotacao), (BordaFaseComando)GetBit(configuracoes2, PosicaoBitBordaFaseComando),
                (TipoSaidaIgnicao)GetBit(configuracoes2, PosicaoBitTipoSaidaIgnicao), (SinalIgnicao)GetBit(configuracoes, PosicaoBitSinalIgnicao),
                (SaidaIgnicao)GetBit(configuracoes3, PosicaoBitSaidaIgnicao), (SincronismoFase)GetBit(configuracoes4, PosicaoBitSincronismoFase))
            {
                SensibilidadeSensorRotacao = sensibilidadeSensorRotacao,
                TipoMotor = (TipoMotor)GetBit(configuracoes4, PosicaoBitTipoMotor)
            };
        }

        public static CorteDesaceleracao ConvertToCorteDesaceleracao(ushort rpm, byte atraso)
        {
            // rpm is kept as it is; only the delay is scaled.
            return new CorteDesaceleracao(rpm, FromRaw(atraso, SomadorAtrasoCorteTps, DivisorAtrasoCorteTps));
        }

        public static CheckControl ConvertToCheckControl(ushort rotacao, byte pressao, byte temperatura, byte bicoAberto, byte oleo, ushort rotacaoShiftLight)
        {
            // Both pressures use the display pressure unit and the temperature uses the display
            // temperature unit; rotacao, bicoAberto and rotacaoShiftLight are unscaled.
            return new CheckControl(rotacao, PressaoFromRaw(pressao, SomadorAvisoExcessoPressao, DivisorAvisoExcessoPressao), TemperaturaFromRaw(temperatura, SomadorAvisoTemperaturaMotor),
                bicoAberto, PressaoFromRaw(oleo, SomadorDesligarMotorPressaoOleoMenor, DivisorDesligarMotorPressaoOleoMenor), rotacaoShiftLight);
        }

        public static LimitadorRotacao ConvertToLimitadorRotacao(byte modo, ushort rpm, ushort preCorteRpm, byte preCorteTempo)
        {
            // preCorteTempo is kept unscaled; CoercePreCorteLimitadorTempoBack only rounds it to a
            // whole number.
            return new LimitadorRotacao((ModoLimitadorRotacao)modo, rpm)
            {
                PreCorteLimitadorRpm = preCorteRpm,
                PreCorteLimitadorTempo = preCorteTempo
            };
        }

        public static CorteArrancada ConvertToCorteArrancada(AlmetoDevice device, SemVersion versao, ushort rpmInicial, ushort ponto, ushort rpmCorrecao, byte enriquecimento,
            ushort[] rpmEstagios, byte[] tempoEstagios, byte configuracoes2, ushort dataloggerRpm, byte tps, byte desligaMotorAposTwoStep, byte posTwoStepCorrecaoInjecao, byte posTwoStepTempo)
        {
            // rpmEstagios and tempoEstagios need at least three entries each, and stage n uses
            // index n − 1. PosTwoStepCorrecaoInjecao always removes the offset, whatever the
            // version, unlike enriquecimento.
            return new CorteArrancada(rpmInicial, CoercePontoIgnicao(ponto), rpmCorrecao, EnriquecimentoFromRaw(device, versao, enriquecimento),
                rpmEstagios[0], FromRaw(tempoEstagios[0], SomadorTempoCorteArrancada, DivisorTempoCorteArrancada),
                rpmEstagios[1], FromRaw(tempoEstagios[1], SomadorTempoCorteArrancada, DivisorTempoCorteArrancada),
                rpmEstagios[2], FromRaw(tempoEstagios[2], SomadorTempoCorteArrancada, DivisorTempoCorteArrancada),
                GetBit(configuracoes2, PosicaoBitIniciarDatalogger) == 1, dataloggerRpm, tps)
            {
                DesligarMotorAposTwoStep = FromRaw(desligaMotorAposTwoStep, SomadorDesligarMotorAposTwoStep, DivisorDesligarMotorAposTwoStep),
                PosTwoStepCorrecaoInjecao = (sbyte)(posTwoStepCorrecaoInjecao - SomadorCorteArrancadaEnriquecimento),
                PosTwoStepTempo = posTwoStepTempo
            };
        }

        public static AntiLag ConvertToAntiLag(byte configuracoes2, byte pressao, ushort rotacao, byte tempo, ushort ponto, byte injecao, byte tps)
        {
            // The active flag comes from configuracoes2; the pressure uses the display unit and
            // the point uses the ignition scale.
            return new AntiLag(GetBit(configuracoes2, PosicaoBitAntiLagAtivo) == 1, PressaoFromRaw(pressao, SomadorAntiLagPressaoMinima, DivisorAntiLagPressaoMinima), rotacao,
                FromRaw(tempo, SomadorAntiLagTempoMaximoAtivacao, DivisorAntiLagTempoMaximoAtivacao), CoercePontoIgnicao(ponto), FromRaw(injecao, SomadorInjecaoLag, DivisorInjecaoLag), tps);
        }

        public static Nitro ConvertToNitro(AlmetoDevice device, SemVersion versao, ushort ponto, byte injecao)
        {
            // Enrichment is decoded by version, as in ConvertToCorteArrancada.
            return new Nitro(CoercePontoIgnicao(ponto), EnriquecimentoFromRaw(device, versao, injecao));
        }

        public static Booster ConvertToBooster(byte modo, byte pressao1, byte tempo1, ushort rpm1, byte pressao2, byte tempo2, ushort rpm2, byte pressao3, byte tempo3, ushort rpm3, byte configuracoes3)
        {
            // Exactly three stages are built, in order; the acionamento flag comes from
            // configuracoes3.
            return new Booster
            {
                Modo = (ModoBooster)modo,
                Acionamento = (AcionamentoBooster)GetBit(configuracoes3, PosicaoBitAcionamentoBooster),
                Estagios =
                {
                    ConvertToEstagioBooster(pressao1, tempo1, rpm1),
                    ConvertToEstagioBooster(pressao2, tempo2, rpm2),
                    ConvertToEstagioBooster(pressao3, tempo3, rpm3)
                }
            };
        }

        private static EstagioBooster ConvertToEstagioBooster(byte pressao, byte tempo, ushort rpm)
        {
            return new EstagioBooster(PressaoFromRaw(pressao, SomadorPressaoBooster, DivisorPressaoBooster), FromRaw(tempo, SomadorTempoBooster, DivisorTempoBooster), rpm);
        }

        public static ComandoVariavel ConvertToComandoVariavel(ushort rpm, byte tps, byte frequencia)
        {
            return new ComandoVariavel(rpm, tps) { Frequencia = frequencia };
        }

        public static ControleTracaoPonto ConvertToControleTracaoPonto(byte modo, byte velocidade, byte atraso, byte velocidadeMinima, ushort[] pontos, byte[] tempos, ushort rpm, byte tempoTroca)
        {
            // Zip pairs points with times and stops at the shorter array, so extra entries in
            // either one are dropped.
            var estagios = pontos.Zip(tempos, (p, t) => new EstagioControleTracaoPonto(CoercePontoIgnicao(p), FromRaw(t, SomadorTempoControleTracaoPonto, DivisorTempoControleTracaoPonto)));

            // Note the argument order: velocidadeMinima comes before atraso, and velocidade after
            // it. tempoTroca is multiplied by TracaoTempoTrocaMultiplicador, and
            // CoerceTracaoTempoTrocaBack divides by it and rounds.
            return new ControleTracaoPonto((ModoControleTracaoPonto)modo, EFISettings.Default.GetSpeed(velocidadeMinima), atraso, EFISettings.Default.GetSpeed(velocidade),
                estagios.ToArray(), (ushort)(tempoTroca * TracaoTempoTrocaMultiplicador))
            {
                Rotacao = rpm
            };
        }

        public static CorteAquecimento ConvertToCorteAquecimento(AlmetoDevice device, SemVersion versao, ushort rpm, ushort ponto, ushort rpmCorrecao, byte enriquecimento, byte tps)
        {
            // Uses the same version-dependent enrichment as the other cut features.
            return new CorteAquecimento(rpm, CoercePontoIgnicao(ponto), rpmCorrecao, EnriquecimentoFromRaw(device, versao, enriquecimento), tps);
        }

        public static CorrecaoInjecaoAposPartida ConvertToCorrecaoInjecaoAposPartida(byte tempo, byte enriquecimento)
        {
            // Both bytes pass through unscaled.
            return new CorrecaoInjecaoAposPartida(tempo, enriquecimento);
        }

        public static SensorSonda ConvertToSensorSonda(byte configuracoes, byte configuracoes2)
        {
            // A clear bit means the probe is off, whatever configuracoes2 holds. A set bit lets
            // the type bit choose Rusca (1) or Nenhuma (0), and the Back methods set these two
            // bits from the same choice.
            if (GetBit(configuracoes, PosicaoBitSensorSondaAtivada) == 0)
                return new SensorSonda(SensorSondaChoice.Desligado);

            return new SensorSonda(GetBit(configuracoes2, PosicaoBitTipoSensorSonda) == 1 ? SensorSondaChoice.Rusca : SensorSondaChoice.Nenhuma);
        }

        public static SensorTemperatura ConvertToSensorTemperaturaMotor(byte configuracoes)
        {
            // The choice enum takes the bit's 0 or 1 directly.
            return new SensorTemperatura((SensorTemperaturaChoice)GetBit(configuracoes, PosicaoBitSensorTemperaturaMotor));
        }

        public static SensorTemperatura ConvertToSensorTemperaturaAr(byte configuracoes)
        {
            return new SensorTemperatura((SensorTemperaturaChoice)GetBit(configuracoes, PosicaoBitSensorTemperaturaAr));
        }

        public static SensorExterno1 ConvertToSensorExterno1(AlmetoDevice device, SemVersion versao, byte tipo, byte ajuste, byte pressaoMaxima)
        {
            // The index given to the constructor is 0, 1 or 2 for the three sensors; the result is
            // cast back to the concrete type that was passed in.
            return (SensorExterno1)ConvertToSensorExterno(new SensorExterno1(0), device, versao, tipo, ajuste, pressaoMaxima);
        }

        public static SensorExterno2 ConvertToSensorExterno2(AlmetoDevice device, SemVersion versao, byte tipo, byte ajuste, byte pressaoMaxima)
        {
            return (SensorExterno2)ConvertToSensorExterno(new SensorExterno2(1), device, versao, tipo, ajuste, pressaoMaxima);
        }

        public static SensorExterno3 ConvertToSensorExterno3(AlmetoDevice device, SemVersion versao, byte tipo, byte ajuste, byte pressaoMaxima)
        {
            return (SensorExterno3)ConvertToSensorExterno(new SensorExterno3(2), device, versao, tipo, ajuste, pressaoMaxima);
        }

        /// <summary>
        /// Nas versões anteriores a pressão máxima é gravada multiplicada por 10 num byte, então não passa de 25.
        /// </summary>
        private static SensorExterno<TChoice> ConvertToSensorExterno<TChoice>(SensorExterno<TChoice> sensor, AlmetoDevice device, SemVersion versao, byte tipo, byte ajuste, byte pressaoMaxima)
            where TChoice : struct
        {
            // Unboxing the boxed byte into TChoice works only when TChoice's underlying type is
            // byte; otherwise it throws InvalidCastException.
            sensor.Choice = (TChoice)(object)tipo;
            sensor.Ajuste = ajuste;
            // Earlier versions allow 255 / 10 = 25 in integer division; later versions allow up to
            // 255.
            sensor.MaximoPressaoMaxima = IsVersaoAnterior(device, versao) ? (byte)(byte.MaxValue / 10) : byte.MaxValue;
            // The limit is assigned before the raw pressure reaches SetPressaoMaxima.
            sensor.SetPressaoMaxima(pressaoMaxima);
            return sensor;
        }

        public static CorrecaoSonda ConvertToCorrecaoSonda(ushort[] raw)
        {
            // raw needs at least six entries: the first four are scaled corrections, and the last
            // two pass through as they are.
            return new CorrecaoSonda
            {
                Correcao1 = FromRaw(raw[0], SomadorSondaMapa, DivisorSondaMapa),
                Correcao2 = FromRaw(raw[1], SomadorSondaMapa, DivisorSondaMapa),
                Correcao3 = FromRaw(raw[2], SomadorSondaMapa, DivisorSondaMapa),
                Correcao4 = FromRaw(raw[3], SomadorSondaMapa, DivisorSondaMapa),
                DadoExtra = raw[4],
                CorrecaoMaxima = raw[5]
            };
        }

        public static InjecaoPartida ConvertToInjecaoPartida(byte partidaFrio, byte partidaQuente, byte temperaturaQuente)
        {
            // Both start times share one scale; the hot threshold is a temperature in the display
            // unit.
            return new InjecaoPartida
            {
                PartidaFrio = FromRaw(partidaFrio, SomadorTempoInjecaoPartida, DivisorTempoInjecaoPartida),
                PartidaQuente = FromRaw(partidaQuente, SomadorTempoInjecaoPartida, DivisorTempoInjecaoPartida),
                TemperaturaQuente = TemperaturaFromRaw(temperaturaQuente, SomadorTemperatura)
            };
        }
        #endregion

        #region Campo bruto -> valor
        public static decimal CoercePontoIgnicao(ushort raw)
        {
            // The one ignition scale used for point fields in maps, cut features and gauges alike.
            return FromRaw(raw, SomadorPontoIgnicao, DivisorPontoIgnicao);
        }

        public static decimal CoerceTemperaturaEletroventiladorToDecimal(byte raw)
        {
            // The fan temperature has its own offset but uses the same display-unit conversion.
            return TemperaturaFromRaw(raw, SomadorTemperaturaEletroventilador);
        }

        public static bool CoerceAcionamentoArCondEletroV1(byte configuracoes3)
        {
            return GetBit(configuracoes3, PosicaoBitAcionamentoArCondEletroV1) == 1;
        }

        public static bool CoerceAcionamentoArCondEletroV2(byte configuracoes3)
        {
            return GetBit(configuracoes3, PosicaoBitAcionamentoArCondEletroV2) == 1;
        }
        #endregion

        #region Valor -> campo bruto
        /// <summary>
        /// Each Back method below converts from the display unit where there is one, then applies
        /// ToUshort or ToByte, reversing the read side.
        /// </summary>
        public static ushort CoercePontoIgnicaoBack(decimal ponto) => ToUshort(ponto, SomadorPontoIgnicao, DivisorPontoIgnicao);

        public static ushort CoerceTempoInjecaoBack(decimal tempo) => ToUshort(tempo, SomadorTempoInjecao, DivisorTempoInjecao);

        /// <summary>
        /// Inverse of the sbyte decoding in ConvertToMapaCorrecao: adds the offset back.
        /// </summary>
        public static byte CoercePorcentagemBack(sbyte porcentagem) => (byte)(porcentagem + SomadorPorcentagem);

        public static ushort CoerceSondaMapaBack(decimal valor) => ToUshort(valor, SomadorSondaMapa, DivisorSondaMapa);

        public static byte CoerceCorrecaoBateriaBack(decimal tempo) => ToByte(tempo, SomadorCorrecaoBateria, DivisorCorrecaoBateria);

        public static byte CoerceTempoInjecaoPartidaBack(decimal tempo) => ToByte(tempo, SomadorTempoInjecaoPartida, DivisorTempoInjecaoPartida);

        /// <summary>
        /// ToCelsius turns the display unit back into Celsius before scaling.
        /// </summary>
        public static byte CoerceTemperaturaBack(decimal graus) => ToByte(EFISettings.Default.ToCelsius(graus), SomadorTemperatura, DivisorTemperatura);

        public static byte CoerceMarchaLentaPartidaBack(decimal tempo) => ToByte(tempo, SomadorMarchaLentaPartida, DivisorMarchaLentaPartida);

        public static byte CoerceMarchaLentaTemperaturaBackToByte(decimal graus) => ToByte(EFISettings.Default.ToCelsius(graus), SomadorMarchaLentaTemperatura, DivisorMarchaLentaTemperatura);

        public static byte CoercePulsoMaximoBack(decimal pulso) => ToByte(pulso, SomadorInjecaoRapidaPulsoMaximo, DivisorInjecaoRapidaPulsoMaximo);

        public static byte CoerceTipoInjecaoMotorBack(TipoInjecaoMotor tipo) => (byte)tipo;

        public static byte CoerceModoInjecaoBack(ModoInjecao modo) => (byte)modo;

        /// <summary>
        /// ToBar turns the display unit back into bar before scaling; the other pressure fields
        /// below do the same.
        /// </summary>
        public static byte CoercePressaoMaximaTurboBack(decimal pressao) => ToByte(EFISettings.Default.ToBar(pressao), SomadorPressaoMaximoTurbo, DivisorPressaoMaximoTurbo);

        public static byte CoerceTempoBack(decimal tempo) => ToByte(tempo, SomadorTempo, DivisorTempo);

        public static byte CoerceAtrasoCorteTpsBack(decimal atraso) => ToByte(atraso, SomadorAtrasoCorteTps, DivisorAtrasoCorteTps);

        public static byte CoerceMarchaLentaPontoBack(decimal ponto) => ToByte(ponto, SomadorMarchaLentaPonto, DivisorMarchaLentaPonto);

        public static byte CoerceDwellInicialBack(decimal dwell) => ToByte(dwell, SomadorDwellInicial, DivisorDwellInicial);

        public static byte CoerceDwellFinalBack(decimal dwell) => ToByte(dwell, SomadorDwellFinal, DivisorDwellFinal);

        public static byte CoerceTipoIgnicaoBack(TipoIgnicao tipo) => (byte)tipo;

        public static byte CoerceConfiguracoesBack(TipoMarchaLenta tipoMarchaLenta, TipoInjecaoRapida tipoInjecaoRapida, TipoBancoInjetores tipoBancoInjetores, SinalIgnicao sinalIgnicao,
            SensorSondaChoice sensorSonda, SensorTemperaturaChoice sensorTemperaturaMotor, SensorTemperaturaChoice sensorTemperaturaAr)
        {
            // Each setting is shifted to its bit position and OR-ed into one byte. The positions
            // must match those GetBit uses in the ConvertTo methods, or settings read back wrong.
            // The probe bit is set for any choice other than Desligado.
            return (byte)((int)sinalIgnicao << PosicaoBitSinalIgnicao | (int)sensorTemperaturaMotor << PosicaoBitSensorTemperaturaMotor
                | (int)sensorTemperaturaAr << PosicaoBitSensorTemperaturaAr | Bit(sensorSonda != SensorSondaChoice.Desligado, PosicaoBitSensorSondaAtivada)
                | (int)tipoInjecaoRapida << PosicaoBitTipoInjecaoRapida | (int)tipoMarchaLenta << PosicaoBitTipoMarchaLenta | (int)tipoBancoInjetores << PosicaoBitTipoBancoInjetores);
        }

        public static byte CoerceConfiguracoes2Back(TipoMapa tipoMapaInjecao, SensorRodaFonica sensorRodaFonica, BordaFaseComando bordaFaseComando, TipoSaidaIgnicao tipoSaidaIgnicao,
            bool antiLagAtivo, SensorSondaChoice sensorSonda, bool arCondicionadoAtivado, bool iniciarDataLogger)
        {
            // The probe type bit is set only for Rusca; together with the bit from
            // CoerceConfiguracoesBack it rebuilds the three choices that ConvertToSensorSonda
            // reads.
            return (byte)(Bit(antiLagAtivo, PosicaoBitAntiLagAtivo) | Bit(sensorSonda == SensorSondaChoice.Rusca, PosicaoBitTipoSensorSonda)
                | (int)sensorRodaFonica << PosicaoBitSensorRodaFonica | (int)bordaFaseComando << PosicaoBitBordaFaseComando | (int)tipoSaidaIgnicao << PosicaoBitTipoSaidaIgnicao
                | Bit(arCondicionadoAtivado, PosicaoBitMarchaLentaArCondicionado) | Bit(iniciarDataLogger, PosicaoBitIniciarDatalogger) | (int)tipoMapaInjecao << PosicaoBitTipoMapaInjecao);
        }

        public static byte CoerceConfiguracoes3Back(AlmetoDevice device, SemVersion versao, SaidaBanca3 saidaBanca3, SaidaIgnicao saidaIgnicao, Borda bordaSensorRotacao,
            bool acionamentoArCondEstagio1, bool acionamentoArCondEstagio2, AcionamentoBooster acionamentoBooster)
        {
            // At most one of the PWM and booster bits can be set, because saidaBanca3 holds one
            // value; ECU leaves both clear.
            return (byte)(Bit(acionamentoArCondEstagio1, PosicaoBitAcionamentoArCondEletroV1) | (int)bordaSensorRotacao << PosicaoBitBordaSensorRotacao
                | Bit(saidaBanca3 == SaidaBanca3.Pwm, PosicaoBitSaidaBanca3Pwm) | (int)acionamentoBooster << PosicaoBitAcionamentoBooster | (int)saidaIgnicao << PosicaoBitSaidaIgnicao
                | Bit(saidaBanca3 == SaidaBanca3.Booster, PosicaoBitSaidaBanca3) | Bit(acionamentoArCondEstagio2, PosicaoBitAcionamentoArCondEletroV2));
        }

        public static byte CoerceConfiguracoes4Back(SincronismoFase sincronismoFase, TipoMotor tipoMotor)
        {
            return (byte)((int)sincronismoFase << PosicaoBitSincronismoFase | (int)tipoMotor << PosicaoBitTipoMotor);
        }

        public static ushort CoerceJanelaDistribuidorBack(decimal janela) => ToUshort(janela, SomadorJanelaDistribuidor, DivisorJanelaDistribuidor);

        public static ushort CoerceAjusteDistribuidorBack(decimal ajuste) => ToUshort(ajuste, SomadorAjusteDistribuidor, DivisorAjusteDistribuidor);

        public static byte CoerceModoLimitadorRotacaoBack(ModoLimitadorRotacao modo) => (byte)modo;

        public static byte CoerceEnriquecimentoVersaoBack(AlmetoDevice device, SemVersion versao, sbyte enriquecimento)
        {
            // Earlier versions write the sbyte's bits as they are (−56 → 200); later ones add the
            // offset.
            return IsVersaoAnterior(device, versao) ? (byte)enriquecimento : CoerceEnriquecimentoComNegativoBack(enriquecimento);
        }

        public static byte CoerceEnriquecimentoComNegativoBack(sbyte enriquecimento) => (byte)(enriquecimento + SomadorCorteArrancadaEnriquecimento);

        public static byte CoerceTempoCorteArracandaBack(decimal tempo) => ToByte(tempo, SomadorTempoCorteArrancada, DivisorTempoCorteArrancada);

        /// <summary>
        /// The offset is added before widening to ushort, matching the subtraction in
        /// ConvertToAjusteInjecao.
        /// </summary>
        public static ushort CoerceAjusteRapidoInjecaoBack(sbyte ajuste) => (ushort)(ajuste + SomadorAjusteRapidoInjecao);

        public static byte CoerceAntiLagPressaoMinimaBack(decimal pressao) => ToByte(EFISettings.Default.ToBar(pressao), SomadorAntiLagPressaoMinima, DivisorAntiLagPressaoMinima);

        public static byte CoerceAntiLagTempoMaximoAtivacaoBack(decimal tempo) => ToByte(tempo, SomadorAntiLagTempoMaximoAtivacao, DivisorAntiLagTempoMaximoAtivacao);

        public static byte CoerceInjecaoLagBack(decimal tempo) => ToByte(tempo, SomadorInjecaoLag, DivisorInjecaoLag);

        public static ushort CoerceAlinhamentoPrimeiroDenteBack(decimal alinhamento) => ToUshort(alinhamento, SomadorAlinhamentoPrimeiroDente, DivisorAlinhamentoPrimeiroDente);

        public static byte CoerceFaseComandoBack(FaseComando fase) => (byte)fase;

        public static byte CoerceAvisoExcessoPressaoBack(decimal pressao) => ToByte(EFISettings.Default.ToBar(pressao), SomadorAvisoExcessoPressao, DivisorAvisoExcessoPressao);

        public static byte CoerceDesligarMotorPressaoOleoMenorBack(decimal pressao) => ToByte(EFISettings.Default.ToBar(pressao), SomadorDesligarMotorPressaoOleoMenor, DivisorDesligarMotorPressaoOleoMenor);

        public static byte CoercePressaoBoosterBack(decimal pressao) => ToByte(EFISettings.Default.ToBar(pressao), SomadorPressaoBooster, DivisorPressaoBooster);

        public static byte CoerceTempoBoosterBack(decimal tempo) => ToByte(tempo, SomadorTempoBooster, DivisorTempoBooster);

        public static byte CoerceTempoControleTracaoPontoBack(decimal tempo) => ToByte(tempo, SomadorTempoControleTracaoPonto, DivisorTempoControleTracaoPonto);

        public static byte CoerceSpeedBackToByte(decimal speed, int somador, int divisor, int decimalPlaces)
        {
            // Converts to km/h and rounds to decimalPlaces before scaling.
            return ToByte(decimal.Round(EFISettings.Default.ToKmh(speed), decimalPlaces), somador, divisor);
        }

        public static ushort CoerceSpeedBackToUshort(decimal speed) => ToUshort(EFISettings.Default.ToKmh(speed), SomadorVelocidade, DivisorVelocidade);

        public static byte CoerceModoControleTracaoPontoBack(ModoControleTracaoPonto modo) => (byte)modo;

        /// <summary>
        /// With divisor 1 and no offset, the frequency is only rounded to a whole number.
        /// </summary>
        public static byte CoerceComandoVariavelFrequenciaBack(decimal frequencia) => ToByte(frequencia, 0, 1);

        /// <summary>
        /// Divides by the same multiplier the reader applies, rounding halves to even.
        /// </summary>
        public static byte CoerceTracaoTempoTrocaBack(decimal tempo) => (byte)(int)Math.Round(tempo / TracaoTempoTrocaMultiplicador);

        /// <summary>
        /// Rotations are stored as they are.
        /// </summary>
        public static ushort CoerceRotacaoBack(ushort rotacoes) => rotacoes;

        public static ushort CoerceTpsBack(decimal porcentagem) => ToUshort(porcentagem, SomadorTps, DivisorTps);

        /// <summary>
        /// Uses the MAP gauge constants, not the MAP column scale that ConvertColunasMap uses.
        /// </summary>
        public static ushort CoerceMapBack(decimal pressao) => ToUshort(EFISettings.Default.ToBar(pressao), SomadorMap, DivisorMap);

        public static ushort CoerceEscalaPressaoBackToUshort(decimal pressao) => ToUshort(EFISettings.Default.ToBar(pressao), SomadorEscalaPressao, DivisorEscalaPressao);

        public static ushort CoerceEscalaTemperaturaBackToUshort(decimal graus) => ToUshort(EFISettings.Default.ToCelsius(graus), SomadorEscalaTemperatura, DivisorEscalaTemperatura);

        public static byte CoerceTempoInjecaoRapidaBack(decimal tempo) => ToByte(tempo, SomadorTempoInjecaoRapida, DivisorTempoInjecaoRapida);

        public static byte CoerceDesligarMotorAposTwoStepBack(decimal tempo) => ToByte(tempo, SomadorDesligarMotorAposTwoStep, DivisorDesligarMotorAposTwoStep);

        public static byte CoercePreCorteLimitadorTempoBack(decimal tempo) => ToByte(tempo, 0, 1);
        #endregion

        #region Medidores e dataloggers
        public const string DatStartId = "DATA";

        /// <summary>
        /// Battery voltage in hundredths: raw 1380 reads as 13.8.
        /// </summary>
        private const int DivisorBateria = 100;

        public static Medidores DeserializeMedidores(BinaryReader reader)
        {
            // Reads into a new Medidores; the other overload fills an existing one.
            return DeserializeMedidores(reader, new Medidores());
        }

        /// <summary>
        /// Lê os medidores para dentro de <paramref name="medidores"/>, que avisa de cada valor que mudou.
        /// </summary>
        public static Medidores DeserializeMedidores(BinaryReader reader, Medidores medidores)
        {
            // Fixed 32-byte record, in this order: ushort rpm, TPS and MAP; byte engine and air
            // temperature; ushort probe, battery, injection time, ignition point, three external
            // inputs and speed; byte active map and alarms; then 6 spare bytes. BinaryReader reads
            // each ushort little-endian.
            medidores.Rpm = reader.ReadUInt16();
            medidores.Tps = FromRaw(reader.ReadUInt16(), SomadorTps, DivisorTps);
            medidores.Map = FromRaw(reader.ReadUInt16(), SomadorMap, DivisorMap);
            // Temperatures here use FromRaw with no EFISettings conversion, unlike
            // ConvertColunasTemperatura, so the gauges keep the module's unit.
            medidores.TemperaturaMotor = FromRaw(reader.ReadByte(), SomadorTemperatura, DivisorTemperatura);
            medidores.TemperaturaAr = FromRaw(reader.ReadByte(), SomadorTemperatura, DivisorTemperatura);
            medidores.Sonda = FromRaw(reader.ReadUInt16(), SomadorSonda, DivisorSonda);
            medidores.Bateria = FromRaw(reader.ReadUInt16(), 0, DivisorBateria);
            medidores.TempoInjecao = FromRaw(reader.ReadUInt16(), SomadorTempoInjecao, DivisorTempoInjecao);
            medidores.PontoIgnicao = CoercePontoIgnicao(reader.ReadUInt16());
            // External inputs are kept raw.
            medidores.Externo1 = reader.ReadUInt16();
            medidores.Externo2 = reader.ReadUInt16();
            medidores.Externo3 = reader.ReadUInt16();
            medidores.Velocidade = FromRaw(reader.ReadUInt16(), SomadorVelocidade, DivisorVelocidade);
            medidores.MapaAtivo = reader.ReadByte();
            medidores.Alarmes = reader.ReadByte();
            // Skips the 6 spare bytes so the next record starts on its boundary.
            reader.ReadBytes(6);
            return medidores;
        }

        public static void SerializeMedidores(Medidores medidores, BinaryWriter writer)
        {
            // Must write the same fields in the same order and widths as DeserializeMedidores, so
            // that each datalogger sample round-trips in 32 bytes.
            writer.Write(medidores.Rpm);
            writer.Write(ToUshort(medidores.Tps, SomadorTps, DivisorTps));
            writer.Write(ToUshort(medidores.Map, SomadorMap, DivisorMap));
            writer.Write(ToByte(medidores.TemperaturaMotor, SomadorTemperatura, DivisorTemperatura));
            writer.Write(ToByte(medidores.TemperaturaAr, SomadorTemperatura, DivisorTemperatura));
            writer.Write(ToUshort(medidores.Sonda, SomadorSonda, DivisorSonda));
            writer.Write(ToUshort(medidores.Bateria, 0, DivisorBateria));
            writer.Write(ToUshort(medidores.TempoInjecao, SomadorTempoInjecao, DivisorTempoInjecao));
            writer.Write(CoercePontoIgnicaoBack(medidores.PontoIgnicao));
            // ToUshort with offset 0 and divisor 1 only rounds the external value.
            writer.Write(ToUshort(medidores.Externo1, 0, 1));
            writer.Write(ToUshort(medidores.Externo2, 0, 1));
            writer.Write(ToUshort(medidores.Externo3, 0, 1));
            writer.Write(ToUshort(medidores.Velocidade, SomadorVelocidade, DivisorVelocidade));
            writer.Write(medidores.MapaAtivo);
            writer.Write(medidores.Alarmes);
            // Six zero bytes fill the spare area.
            writer.Write(new byte[6]);
        }

        /// <summary>
        /// Lê os parâmetros: equipamento, mapa atual, versão, quantidade de mapas, senha ativa (bit 0) e
        /// as calibrações dos sensores MAP e sonda.
        /// </summary>
        public static Parameters DeserializeParameters(BinaryReader reader)
        {
            // Object initializers run in text order, so the reads follow the record: ushort model,
            // byte map, three version bytes, map count, flags, then two ushort calibrations, 16
            // bytes with the padding. Only bit 0 of the flags byte is kept.
            var parameters = new Parameters
            {
                ModeloEquipamento = reader.ReadUInt16(),
                MapaAtual = reader.ReadByte(),
                VersaoModulo = new SemVersion(reader.ReadByte(), reader.ReadByte(), reader.ReadByte()),
                NumeroMapas = reader.ReadByte(),
                SenhaAtiva = (reader.ReadByte() & 1) == 1,
                CalibracaoMAP = reader.ReadUInt16(),
                CalibracaoSonda = reader.ReadUInt16()
            };
            // Skips the 4 spare bytes.
            reader.ReadBytes(4);
            return parameters;
        }

        public static void SerializeParameters(Parameters parameters, BinaryWriter writer)
        {
            writer.Write(parameters.ModeloEquipamento);
            writer.Write(parameters.MapaAtual);
            // Each version part is narrowed to one byte, so it must be at most 255 to read back
            // the same.
            writer.Write((byte)parameters.VersaoModulo.Major);
            writer.Write((byte)parameters.VersaoModulo.Minor);
            writer.Write((byte)parameters.VersaoModulo.Patch);
            writer.Write(parameters.NumeroMapas);
            // Writes only 0 or 1, matching the single bit the reader keeps.
            writer.Write((byte)(parameters.SenhaAtiva ? 1 : 0));
            writer.Write(parameters.CalibracaoMAP);
            writer.Write(parameters.CalibracaoSonda);
            writer.Write(new byte[4]);
        }

        /// <summary>
        /// Lê um datalogger: "DATA", a versão do formato, a quantidade de amostras e as amostras.
        /// </summary>
        /// <exception cref="InvalidDataException">Os dados não começam com "DATA".</exception>
        public static DataloggerEfi DeserializeDatalogger(string nome, ExtendedBinaryReader reader)
        {
            // The first four characters must be "DATA"; anything else throws before any sample is
            // read.
            if (reader.ReadString(DatStartId.Length) != DatStartId)
                throw new InvalidDataException("Os dados não são de um datalogger.");

            // The format version is read and ignored.
            reader.ReadUInt16();
            var datalogger = new DataloggerEfi(nome);
            // Reads a uint32 count, then that many 32-byte samples. A count of 0 gives an empty
            // datalogger, and a stream that ends early makes the reader throw.
            for (var amostras = reader.ReadUInt32(); amostras > 0; amostras--)
                datalogger.Amostras.Add(DeserializeMedidores(reader));
            return datalogger;
        }

        public static void SerializeDatalogger(DataloggerEfi datalogger, ExtendedBinaryWriter writer)
        {
            // Writes exactly what DeserializeDatalogger expects: marker, format version, count,
            // then the samples.
            writer.WriteString(DatStartId);
            writer.Write(_versionDatalogger);
            // The count goes before the samples, so the reader knows how many records follow.
            writer.Write((uint)datalogger.Amostras.Count);
            foreach (var medidores in datalogger.Amostras)
                SerializeMedidores(medidores, writer);
        }
        #endregion
    }
}
