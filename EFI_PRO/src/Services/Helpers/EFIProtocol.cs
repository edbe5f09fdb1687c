/*
 * Holds the constants shared by the partial EFIProtocol class, plus one deserialization entry
 * point. The constants fall into groups: table sizes and counts, string keys for each parameter
 * (the FieldPath constants), Somador/Divisor number pairs, and bit positions. Nothing here holds
 * state. Every member except DeserializeEFI is a compile-time const, so reading them needs no call
 * order or setup. Because the class is partial, all of these members, including the private one,
 * are visible to the class's other declarations in the same assembly.
 */
using System.Windows;

namespace EFI_PRO.Services.Helpers
{
    partial class EFIProtocol
    {
        /// <summary>
        /// Size constant equal to 32768, which is 2^15. Public consts are copied into the code that
        /// references them at compile time. After changing any value in this file, rebuild every
        /// assembly that uses it, or it keeps the old number.
        /// </summary>
        public const int MapaSize = 32768;

        /// <summary>
        /// Length constant of 16. It is separate from MapaSize and from the Nome field key below,
        /// even though the names look related.
        /// </summary>
        public const int NomeAjusteSize = 16;

        /// <summary>
        /// The row and column counts start here. Several share a value: 11 for the TPS and
        /// temperature columns, and 12 for the ignition column and both injection counts. Searching
        /// for a number will not tell them apart, so refer to them by name.
        /// </summary>
        public const int NumLinhasMapas = 99;

        public const int NumColunasTps = 11;

        /// <summary>
        /// The MAP column count of 26 differs from the TPS count of 11. Anything sized from one of
        /// them must not assume the other.
        /// </summary>
        public const int NumColunasMap = 26;

        public const int NumColunasTemperatura = 11;

        /// <summary>
        /// Paired by name with NumColunasSonda, the two counts give 10 × 6 = 60 entries.
        /// </summary>
        public const int NumLinhasSonda = 10;

        public const int NumColunasSonda = 6;

        public const int NumColunasBateria = 8;

        public const int NumColunasIgnicao = 12;

        /// <summary>
        /// Paired by name with NumColunasInjecao, the two counts give 12 × 12 = 144 entries.
        /// </summary>
        public const int NumLinhasInjecao = 12;

        public const int NumColunasInjecao = 12;

        public const int NumColunasSelecaoMapaInjecao = 6;

        /// <summary>
        /// The drag-cut RPM stages and the traction-control stages each count 5. They are separate
        /// constants, so changing one leaves the other alone.
        /// </summary>
        public const int NumEstagiosCorteArrancadaRpm = 5;

        public const int NumColunasAjusteRapidoInjecao = 6;

        public const int NumColunasAjusteRapidoIgnicao = 8;

        public const int NumEstagiosControleTracaoPonto = 5;

        public const int NumColunasMapaLentaBe = 10;

        /// <summary>
        /// Output count of 19, unrelated to the table dimensions above it.
        /// </summary>
        public const int NumSaidas = 19;

        public const int NumColunasDefasagemIgnicao = 10;

        /// <summary>
        /// This is the only floating-point constant in the class. 0.1 has no exact binary double
        /// form, so adding it ten times does not give exactly 1.0. Compare accumulated times with a
        /// tolerance rather than with ==.
        /// </summary>
        public const double PackTimeStep = 0.1;

        /// <summary>
        /// Each FieldPath constant is a string key. Most values equal the constant name without the
        /// FieldPath suffix, but the casing often differs: "PontoRpmFieldPath" holds "PontoRPM".
        /// Use the constant rather than retyping the literal, because ordinal string comparison
        /// treats "Rpm" and "RPM" as different.
        /// </summary>
        public const string NomeFieldPath = "Nome";

        public const string PontoRpmFieldPath = "PontoRPM";

        public const string EscalaRotacaoFieldPath = "EscalaRotacao";

        public const string EscalaTpsFieldPath = "EscalaTPS";

        public const string EscalaMapFieldPath = "EscalaMAP";

        public const string EscalaTemperaturaFieldPath = "EscalaTemperatura";

        public const string PontoTpsFieldPath = "PontoTPS";

        public const string PontoMapFieldPath = "PontoMAP";

        public const string PontoCorrecaoTpsFieldPath = "PontoCorrecaoTPS";

        public const string PontoCorrecaoMapFieldPath = "PontoCorrecaoMAP";

        public const string PontoTemperaturaMotorFieldPath = "PontoTemperaturaMotor";

        public const string PontoTemperaturaArFieldPath = "PontoTemperaturaAr";

        public const string PontoLentaFieldPath = "PontoLenta";

        /// <summary>
        /// The four TPS and four MAP injection keys differ only in their trailing digit. Each digit
        /// makes a distinct key, not an index into one shared key.
        /// </summary>
        public const string InjecaoTps1FieldPath = "InjecaoTPS1";

        public const string InjecaoTps2FieldPath = "InjecaoTPS2";

        public const string InjecaoTps3FieldPath = "InjecaoTPS3";

        public const string InjecaoTps4FieldPath = "InjecaoTPS4";

        public const string InjecaoMap1FieldPath = "InjecaoMAP1";

        public const string InjecaoMap2FieldPath = "InjecaoMAP2";

        public const string InjecaoMap3FieldPath = "InjecaoMAP3";

        public const string InjecaoMap4FieldPath = "InjecaoMAP4";

        public const string InjecaoTemperaturaMotorFieldPath = "InjecaoTemperaturaMotor";

        public const string InjecaoTemperaturaArFieldPath = "InjecaoTemperaturaAr";

        public const string InjecaoRpmFieldPath = "InjecaoRPM";

        public const string AnguloInjecaoRpmFieldPath = "AnguloInjecaoRPM";

        public const string InjecaoSondaMaxFieldPath = "InjecaoSondaMax";

        public const string InjecaoSondaFieldPath = "InjecaoSonda";

        public const string InjecaoBateriaFieldPath = "InjecaoBateria";

        public const string InjecaoCorrecaoTpsFieldPath = "InjecaoCorrecaoTPS";

        public const string PartidaFrioFieldPath = "PartidaFrio";

        public const string PartidaQuenteFieldPath = "PartidaQuente";

        public const string InjecaoCorrecaoMapFieldPath = "InjecaoCorrecaoMAP";

        public const string InjecaoPartidaTemperaturaFieldPath = "InjecaoPartidaTemperatura";

        public const string IgnicaoPartidaTemperaturaFieldPath = "IgnicaoPartidaTemperatura";

        public const string TemperaturaQuenteFieldPath = "TemperaturaQuente";

        public const string VentiladorLigarFieldPath = "VentiladorLigar";

        public const string VentiladorDesligarFieldPath = "VentiladorDesligar";

        public const string VentoinhaEnriquecimentoFieldPath = "VentoinhaEnriquecimento";

        public const string MarchaLentaPartidaFieldPath = "MarchaLentaPartida";

        public const string MarchaLentaTemperaturaFieldPath = "MarchaLentaTemperatura";

        public const string MarchaLentaRpmFieldPath = "MarchaLentaRPM";

        public const string MarchaLentaTesteFieldPath = "MarchaLentaTeste";

        public const string MarchaLentaEnriquecimentoFieldPath = "MarchaLentaEnriquecimento";

        public const string InjecaoRapidaPulsoMaximoFieldPath = "InjecaoRapidaPulsoMaximo";

        public const string InjecaoRapidaPulsoTotalFieldPath = "InjecaoRapidaPulsoTotal";

        public const string InjecaoRapidaRpmMaximoFieldPath = "InjecaoRapidaRPMMaximo";

        public const string InjecaoRapidaMotorFrioFieldPath = "InjecaoRapidaMotorFrio";

        public const string InjecaoTipoMotorFieldPath = "InjecaoTipoMotor";

        public const string InjecaoModoInjecaoFieldPath = "InjecaoModoInjecao";

        public const string PressaoMaximoTurboFieldPath = "PressaoMaximoTurbo";

        public const string NumeroCilindrosFieldPath = "NumeroCilindros";

        public const string SequenciaIgnicaoFieldPath = "SequenciaIgnicao";

        public const string SequenciaInjecaoFieldPath = "SequenciaInjecao";

        public const string SelecaoMapaInjecaoFieldPath = "SelecaoMapaInjecao";

        public const string DeadtimeInjetoresFieldPath = "DeadtimeInjetores";

        public const string CorteDesaceleracaoRpmFieldPath = "CorteDesaceleracaoRPM";

        public const string CorteDesaceleracaoAtrasoFieldPath = "CorteDesaceleracaoAtraso";

        public const string MarchaLentaPontoFieldPath = "MarchaLentaPonto";

        public const string DwellIgnicaoInicialFieldPath = "DwellIgnicaoInicial";

        public const string DwellIgnicaoFinalFieldPath = "DwellIgnicaoFinal";

        public const string SinalIgnicaoFieldPath = "SinalIgnicao";

        /// <summary>
        /// "Configuracoes" and the numbered keys "Configuracoes2" to "Configuracoes4" further down
        /// are four separate strings.
        /// </summary>
        public const string ConfiguracoesFieldPath = "Configuracoes";

        public const string GrauJanelaFieldPath = "GrauJanela";

        public const string MaximaRotacaoFieldPath = "MaximaRotacao";

        public const string RotacaoShiftLightFieldPath = "RotacaoShiftLight";

        public const string MotorPassoModoFuncionamentoFieldPath = "MotorPassoModoFuncionamento";

        public const string MotorPassoAberturaMaximaFieldPath = "MotorPassoAberturaMaxima";

        public const string MotorPassoFechamentoMaximoFieldPath = "MotorPassoFechamentoMaximo";

        public const string MotorPassoVelocidadeMaximaFieldPath = "MotorPassoVelocidadeMaxima";

        public const string CalibrandoBorboletaFieldPath = "CalibrandoBorboleta";

        public const string SentidoAceleracaoFieldPath = "SentidoAceleracao";

        public const string Pedal1OffsetBaixoFieldPath = "Pedal1OffsetBaixo";

        public const string Pedal1OffsetAltoFieldPath = "Pedal1OffsetAlto";

        public const string Pedal2OffsetBaixoFieldPath = "Pedal2OffsetBaixo";

        public const string Pedal2OffsetAltoFieldPath = "Pedal2OffsetAlto";

        /// <summary>
        /// The sensor offset keys come in Baixo/Alto pairs per sensor (Pedal1, Pedal2, TPS1, TPS2).
        /// The generic TPS pair further down ("TPSOffsetBaixo"/"TPSOffsetAlto") is a separate key
        /// pair.
        /// </summary>
        public const string Tps1OffsetBaixoFieldPath = "TPS1OffsetBaixo";

        public const string Tps1OffsetAltoFieldPath = "TPS1OffsetAlto";

        public const string Tps2OffsetBaixoFieldPath = "TPS2OffsetBaixo";

        public const string Tps2OffsetAltoFieldPath = "TPS2OffsetAlto";

        /// <summary>
        /// The keys ending in "BE" and "RPMBE" use uppercase suffixes in their string values,
        /// unlike the Be/Rpm spelling of the constant names.
        /// </summary>
        public const string RotacaoMaximaBeFieldPath = "RotacaoMaximaBE";

        public const string TempoMaximaRotacaoBeFieldPath = "TempoMaximaRotacaoBE";

        public const string ModoFuncionamentoBeFieldPath = "ModoFuncionamentoBE";

        public const string LentaFrioRpmBeFieldPath = "LentaFrioRPMBE";

        public const string LentaPosicaoMinimaFrioBeFieldPath = "LentaPosicaoMinimoFrioBE";

        public const string LentaPosicaoMinimaQuenteBeFieldPath = "LentaPosicaoMinimaQuenteBE";

        public const string LentaQuenteRpmBeFieldPath = "LentaQuenteRPMBE";

        public const string LentaPosicaoPartidaFrioBeFieldPath = "LentaPosicaoPartidaFrioBE";

        public const string LentaPosicaoPartidaQuenteBeFieldPath = "LentaPosicaoPartidaQuenteBE";

        public const string LentaCorrecaoAcbeFieldPath = "LentaCorrecaoACBE";

        public const string LentaTempoAberturaBeFieldPath = "LentaTempoAberturaBE";

        public const string LentaTempoFechamentoBeFieldPath = "LentaTempoFechamentoBE";

        public const string LentaAberturaMaximaBeFieldPath = "LentaAberturaMaximaBE";

        public const string LentaFechamentoMaximoBeFieldPath = "LentaFechamentoMaximoBE";

        public const string RelacaoPedalTpsbeFieldPath = "RelacaoPedalTPSBE";

        public const string MapaLentaFieldPath = "MapaLenta";

        public const string MapaLentaCorrecaoFrioFieldPath = "MapaLentaCorrecaoFrio";

        public const string LimiteAberturaFieldPath = "LimiteAbertura";

        public const string ProporcionalFieldPath = "Proporcional";

        public const string IntegralFieldPath = "Integral";

        public const string DerivativoFieldPath = "Derivativo";

        public const string FrequenciaAtuacaoFieldPath = "FrequenciaAtuacao";

        public const string TpsOffsetBaixoFieldPath = "TPSOffsetBaixo";

        public const string TpsOffsetAltoFieldPath = "TPSOffsetAlto";

        public const string OffsetDistribuidorFieldPath = "OffsetDistribuidor";

        public const string LimitadorRotacaoFieldPath = "LimitadorRotacao";

        public const string LimitadorRotacaoRpmFieldPath = "LimitadorRotacaoRPM";

        public const string CorteArrancadaRpmInicialFieldPath = "CorteArrancadaRPMInicial";

        public const string CorteArrancadaPontoFieldPath = "CorteArrancadaPonto";

        public const string CorteArrancadaRpmCorrecaoFieldPath = "CorteArrancadaRPMCorrecao";

        public const string CorteArrancadaEnriquecimentoFieldPath = "CorteArrancadaEnriquecimento";

        public const string CorteArrancadaRpmEstagioFieldPath = "CorteArrancadaRPMEstagio";

        public const string CorteArrancadaTempoEstagioFieldPath = "CorteArrancadaTempoEstagio";

        /// <summary>
        /// The AjusteRapido keys include separate A, B, plain and Total variants for injection.
        /// Ignition has only plain and Total.
        /// </summary>
        public const string AjusteRapidoInjecaoAFieldPath = "AjusteRapidoInjecaoA";

        public const string AjusteRapidoInjecaoBFieldPath = "AjusteRapidoInjecaoB";

        public const string AjusteRapidoInjecaoFieldPath = "AjusteRapidoInjecao";

        public const string AjusteRapidoInjecaoTotalFieldPath = "AjusteRapidoInjecaoTotal";

        public const string AjusteRapidoIgnicaoFieldPath = "AjusteRapidoIgnicao";

        public const string AjusteRapidoIgnicaoTotalFieldPath = "AjusteRapidoIgnicaoTotal";

        public const string TipoSensorExternoFieldPath = "TipoSensorExterno";

        public const string AjusteSensorExternoFieldPath = "AjusteSensorExterno";

        public const string Configuracoes2FieldPath = "Configuracoes2";

        public const string Lag2PressaoFieldPath = "Lag2Pressao";

        public const string Lag2RotacaoFieldPath = "Lag2Rotacao";

        public const string Lag2TempoFieldPath = "Lag2Tempo";

        public const string Lag2PontoFieldPath = "Lag2Ponto";

        public const string Lag2InjecaoFieldPath = "Lag2Injecao";

        public const string AlinhamentoRodaFieldPath = "AlinhamentoRoda";

        public const string AlinhamentoDenteFieldPath = "AlinhamentoDente";

        public const string FaseComandoFieldPath = "FaseComando";

        public const string CheckControlRotacaoFieldPath = "CheckControlRotacao";

        public const string CheckControlPressaoFieldPath = "CheckControlPressao";

        public const string CheckControlTemperaturaFieldPath = "CheckControlTemperatura";

        public const string CheckControlBicoAbertoFieldPath = "CheckControlBicoAberto";

        public const string Ventilador2LigarFieldPath = "Ventilador2Ligar";

        public const string Ventilador2DesligarFieldPath = "Ventilador2Desligar";

        public const string RpmAquecimentoFieldPath = "RPMAquecimento";

        public const string TipoSensorExterno2FieldPath = "TipoSensorExterno2";

        public const string AjusteSensorExterno2FieldPath = "AjusteSensorExterno2";

        public const string TipoSensorExterno3FieldPath = "TipoSensorExterno3";

        public const string AjusteSensorExterno3FieldPath = "AjusteSensorExterno3";

        public const string NitroPontoFieldPath = "NitroPonto";

        public const string NitroInjecaoFieldPath = "NitroInjecao";

        public const string BoosterModoFieldPath = "BoosterModo";

        /// <summary>
        /// The booster keys repeat Pressao/Tempo/RPM for the stages 1 to 3, so each setting has
        /// three distinct strings.
        /// </summary>
        public const string BoosterPressao1FieldPath = "BoosterPressao1";

        public const string BoosterTempo1FieldPath = "BoosterTempo1";

        public const string BoosterRpm1FieldPath = "BoosterRPM1";

        public const string BoosterPressao2FieldPath = "BoosterPressao2";

        public const string BoosterTempo2FieldPath = "BoosterTempo2";

        public const string BoosterRpm2FieldPath = "BoosterRPM2";

        public const string BoosterPressao3FieldPath = "BoosterPressao3";

        public const string BoosterTempo3FieldPath = "BoosterTempo3";

        public const string BoosterRpm3FieldPath = "BoosterRPM3";

        public const string ComandoVariavelRpmFieldPath = "ComandoVariavelRPM";

        public const string ComandoVariavelTpsFieldPath = "ComandoVariavelTPS";

        public const string Configuracoes3FieldPath = "Configuracoes3";

        public const string TempoCorteFieldPath = "TempoCorte";

        public const string TempoIntervaloFieldPath = "TempoIntervalo";

        public const string CheckControlOleoFieldPath = "CheckControlOleo";

        public const string TempoAposPartidaFieldPath = "TempoAposPartida";

        public const string EnriquecimentoAposPartidaFieldPath = "EnriquecimentoAposPartida";

        public const string DentesFonicaFieldPath = "DentesFonica";

        public const string FalhaFonicaFieldPath = "FalhaFonicao";

        public const string ControleTracaoPontoFieldPath = "ControleTracaoPonto";

        public const string ControleTracaoTempoFieldPath = "ControleTracaoTempo";

        public const string DataloggerRpmFieldPath = "DataloggerRPM";

        public const string VelocidadeControlePontoFieldPath = "VelocidadeControlePonto";

        public const string AtrasoControlePontoFieldPath = "AtrasoControlePonto";

        public const string VelocidadeMinimaPontoFieldPath = "VelocidadeMinimaPonto";

        public const string CorteAquecimentoPontoFieldPath = "CorteAquecimentoPonto";

        public const string CorteAquecimentoRpmCorrecaoFieldPath = "CorteAquecimentoRPMCorrecao";

        public const string CorteAquecimentoEnriquecimentoFieldPath = "CorteAquecimentoEnriquecimento";

        public const string EletroventiladorEnriquecimentoFieldPath = "EletroventiladorEnriquecimento";

        public const string Configuracoes4FieldPath = "Configuracoes4";

        public const string FuncoesSaidaFieldPath = "FuncoesSaida"; 

        public const string FuncoesEntradaFieldPath = "FuncoesEntrada";

        public const string CalibracaoEntradaFieldPath = "CalibracoesEntrada";

        public const string RotacaoSemiSequencialFieldPath = "RotacaoSemiSequencial";

        public const string TracaoPontoRpmFieldPath = "TracaoPontoRPM";

        public const string TracaoPontoModoFieldPath = "TracaoPontoModo";

        public const string CorteArrancadaTpsFieldPath = "CorteArrancadaTPS";

        public const string CorteAquecimentoTpsFieldPath = "CorteAquecimentoTPS";

        public const string ComandoVariavelFrequenciaFieldPath = "ComandoVariavelFrequencia";

        /// <summary>
        /// From here to the end of the key list, most string values include the "FieldPath" text
        /// themselves. An example is "TracaoTempoTrocaFieldPath". Text written to match these keys
        /// must include that suffix.
        /// </summary>
        public const string TracaoTempoTrocaFieldPath = "TracaoTempoTrocaFieldPath";

        public const string SensibilidadeSensorRotacaoFieldPath = "SensibilidadeSensorRotacaoFieldPath";

        public const string DefasagemIgnicaoFieldPath = "DefasagemIgnicaoFieldPath";
     
        public const string PaienlConectadoFieldPath = "PainelConectadoFieldPath";

        public const string Externo1PressaoMaximaFieldPath = "Externo1PressaoMaximaFieldPath";

        public const string Externo2PressaoMaximaFieldPath = "Externo2PressaoMaximaFieldPath";

        public const string Externo3PressaoMaximaFieldPath = "Externo3PressaoMaximaFieldPath";

        public const string TempoInjecaoRapidaFieldPath = "TempoInjecaoRapidaFieldPath";

        public const string VariacaoCargaRapidaFieldPath = "VariacaoCargaRapidaFieldPath";

        public const string DesligaMotorAposTwoStepPath = "DesligaMotorAposTwoStepPath";

        public const string PreCorteLimitadorRpmFieldPath = "PreCorteLimitadorRpmFieldPath";

        public const string PreCorteLimitadorTempoFieldPath = "PreCorteLimitadorTempoFieldPath";

        public const string AntiLagTpsAtivacaoFieldPath = "AntiLagTpsAtivacaoFieldPath";

        public const string PosTwoStepCorrecaoInjecaoFieldPath = "PosTwoStepCorrecaoInjecaoFieldPath";

        public const string PosTwoStepTempoFieldPath = "PosTwoStepTempoFieldPath";

        /// <summary>
        /// Private, yet reachable from every declaration of the partial EFIProtocol class, since
        /// the parts compile into one type. It is typed ushort, while the other numeric constants
        /// here are int, byte or double.
        /// </summary>
        private const ushort _versionDatalogger = 0;

        #region ParameterSplitFactors

        /// <summary>
        /// Each quantity usually has a Somador and a Divisor constant that share the rest of the
        /// name. Every Divisor is a power of ten (1, 10, 100 or 1000). Somador values come only
        /// from 0, 1, 10, 11, 20, 100, 127 and 32767. Some Somador constants have no matching
        /// Divisor, so check both names exist before pairing them.
        /// </summary>
        public const int SomadorTps = 0;

        public const int DivisorTps = 10;

        /// <summary>
        /// MAP and the pressure scale further down both use 100 for the Somador and 100 for the
        /// Divisor.
        /// </summary>
        public const int SomadorMap = 100;

        public const int DivisorMap = 100;

        /// <summary>
        /// 32767 equals short.MaxValue. The same Somador appears for ignition timing, injection
        /// angle, tooth alignment, distributor adjustment, quick adjustment and the decimal
        /// correction.
        /// </summary>
        public const int SomadorPontoIgnicao = 32767;

        public const int DivisorPontoIgnicao = 10;

        /// <summary>
        /// 127 equals sbyte.MaxValue. It is the Somador for the drag-cut enrichment and the
        /// percentage pair, both with Divisor 1.
        /// </summary>
        public const int SomadorCorteArrancadaEnriquecimento = 127;

        public const int DivisorCorteArrancadaEnriquecimento = 1;

        /// <summary>
        /// All the temperature pairs in this region use Somador 20 with Divisor 1. These are
        /// Temperatura, EscalaTemperatura, AvisoTemperaturaMotor, TemperaturaEletroventilador,
        /// MarchaLentaTemperatura, InjecaoRapidaTemperaturaMotorQuente and NitroTemperaturaMinima.
        /// </summary>
        public const int SomadorTemperatura = 20;

        public const int DivisorTemperatura = 1;

        public const int SomadorTempoInjecao = 0;

        public const int DivisorTempoInjecao = 100;

        public const int SomadorPorcentagem = 127;

        public const int DivisorPorcentagem = 1;

        public const int SomadorAnguloInjecao = 32767;

        public const int DivisorAnguloInjecao = 1;

        public const int SomadorMarchaLentaPartida = 0;

        public const int DivisorMarchaLentaPartida = 10;

        public const int SomadorMarchaLentaPonto = 0;

        public const int DivisorMarchaLentaPonto = 10;

        /// <summary>
        /// Every PosicaoBit constant in this region has a value from 0 to 7. Several share a
        /// number: 5 appears three times and 4 appears four times. The number alone therefore does
        /// not identify which setting a constant belongs to.
        /// </summary>
        public const int PosicaoBitMarchaLentaArCondicionado = 5;

        public const int SomadorInjecaoRapidaPulsoMaximo = 0;

        public const int DivisorInjecaoRapidaPulsoMaximo = 10;

        /// <summary>
        /// There is no DivisorAjusteRapidoInjecao. The AjusteRapido pair further down has the same
        /// Somador, 32767, with Divisor 10.
        /// </summary>
        public const int SomadorAjusteRapidoInjecao = 32767;

        /// <summary>
        /// The Somador and Divisor here hold the same values (10 and 10) as the PressaoMaximaTurbo
        /// pair further down. The two pairs are separate constants, so changing one does not change
        /// the other.
        /// </summary>
        public const int SomadorPressaoMaximoTurbo = 10;

        public const int DivisorPressaoMaximoTurbo = 10;

        public const int PosicaoBitTipoInjecaoRapida = 4;

        public const int PosicaoBitTipoMarchaLenta = 5;

        public const int PosicaoBitTipoBancoInjetores = 6;

        public const int PosicaoBitTipoMapaInjecao = 7;

        public const int PosicaoBitSaidaBanca3 = 5;

        public const int PosicaoBitSaidaBanca3Pwm = 2;

        public const int PosicaoBitAcionamentoBooster = 3;

        public const int SomadorAlinhamentoPrimeiroDente = 32767;

        public const int DivisorAlinhamentoPrimeiroDente = 10;

        public const int SomadorAjusteDistribuidor = 32767;

        public const int DivisorAjusteDistribuidor = 10;

        public const int SomadorJanelaDistribuidor = 0;

        public const int DivisorJanelaDistribuidor = 10;

        public const int SomadorDwellInicial = 0;

        public const int DivisorDwellInicial = 10;

        public const int SomadorDwellFinal = 0;

        public const int DivisorDwellFinal = 10;

        public const int PosicaoBitSensorRodaFonica = 2;

        public const int PosicaoBitBordaFaseComando = 3;

        public const int PosicaoBitBordaSensorRotacao = 1;

        public const int PosicaoBitSincronismoFase = 3;

        public const int PosicaoBitSaidaBanca_4_5 = 4;

        public const int PosicaoBitTipoMotor = 6;

        public const int PosicaoBitSaidaShiftLight = 2;

        /// <summary>
        /// Typed byte, while the other bit positions are int. In a shift or other arithmetic a byte
        /// is promoted to int, so 1 &lt;&lt; PosicaoBitBordaSincronismoFase still yields the int 2.
        /// </summary>
        public const byte PosicaoBitBordaSincronismoFase = 1;

        public const int PosicaoBitTipoSaidaIgnicao = 4;

        public const int PosicaoBitSaidaIgnicao = 4;

        public const int PosicaoBitSinalIgnicao = 0;

        public const int PosicaoBitTipoMapaIgnicao = 0;

        public const int PosicaoBitSensorSondaAtivada = 3;

        public const int PosicaoBitTipoSensorSonda = 1;

        public const int PosicaoBitSensorTemperaturaMotor = 1;

        public const int PosicaoBitSensorTemperaturaAr = 2;

        public const int SomadorAtrasoCorteTps = 0;

        public const int DivisorAtrasoCorteTps = 10;

        /// <summary>
        /// The Somador 11 / Divisor 10 pattern is shared by several pairs: AvisoExcessoPressao,
        /// DesligarMotorPressaoOleoMenor, PressaoBooster, PressaoBoosterControl,
        /// CheckControlAvisoExcessoPressao and CheckControlPressaoOleoDesligaMotor.
        /// </summary>
        public const int SomadorAvisoExcessoPressao = 11;

        public const int DivisorAvisoExcessoPressao = 10;

        public const int SomadorDesligarMotorPressaoOleoMenor = 11;

        public const int DivisorDesligarMotorPressaoOleoMenor = 10;

        /// <summary>
        /// SomadorTempo 0 with DivisorTempo 100 differs from most other time pairs here, which use
        /// Divisor 10. Examples are TempoBooster, TempoCorteArrancada and TempoInjecaoPartida.
        /// </summary>
        public const int SomadorTempo = 0;

        public const int DivisorTempo = 100;

        public const int PosicaoBitIniciarDatalogger = 6;

        public const int PosicaoBitAntiLagAtivo = 0;

        public const int SomadorAntiLagTempoMaximoAtivacao = 0;

        public const int DivisorAntiLagTempoMaximoAtivacao = 10;

        /// <summary>
        /// A lone Somador of 1 with no Divisor constant. It is the only Somador with that value.
        /// </summary>
        public const int SomadorCilindro = 1;

        public const int SomadorInjecaoLag = 0;

        public const int DivisorInjecaoLag = 10;

        public const int SomadorSonda = 0;

        public const int DivisorSonda = 100;

        /// <summary>
        /// DivisorSondaMapa (1000) is ten times DivisorSonda (100). Both sit beside a Somador of 0,
        /// SomadorSonda here and SomadorSondaMapa at the end of the region.
        /// </summary>
        public const int DivisorSondaMapa = 1000;

        public const int SomadorCorrecaoBateria = 0;

        public const int DivisorCorrecaoBateria = 100;

        public const int SomadorPressaoBooster = 11;

        public const int DivisorPressaoBooster = 10;

        public const int SomadorTempoBooster = 0;

        public const int DivisorTempoBooster = 10;

        public const int SomadorTempoControleTracaoPonto = 0;

        public const int DivisorTempoControleTracaoPonto = 10;

        public const int SomadorAjusteRapido = 32767;

        public const int DivisorAjusteRapido = 10;

        /// <summary>
        /// Named with a Bit prefix rather than PosicaoBit, but like the PosicaoBit constants it
        /// holds a small number, 2.
        /// </summary>
        public const int BitCargaCorrecaoSonda = 2;

        /// <summary>
        /// A lone Somador of 32767 with no Divisor of the same name.
        /// </summary>
        public const int SomadorCorrecaoDecimal = 32767;

        public const int SomadorBorboletaTps = 0;

        public const int DivisorBorboletaTps = 10;

        public const int PosicaoBitAcionamentoArCondEletroV1 = 0;

        public const int PosicaoBitAcionamentoArCondEletroV2 = 7;

        public const int SomadorTempoCorteArrancada = 0;

        public const int DivisorTempoCorteArrancada = 10;

        public const int SomadorDesligarMotorAposTwoStep = 0;

        public const int DivisorDesligarMotorAposTwoStep = 10;

        public const int SomadorTempoInjecaoPartida = 0;

        public const int DivisorTempoInjecaoPartida = 10;

        /// <summary>
        /// The only Multiplicador in the region. It has no Somador, unlike the Somador/Divisor
        /// pairs around it.
        /// </summary>
        public const int TracaoTempoTrocaMultiplicador = 10;

        public const int SomadorTempoInjecaoRapida = 0;

        /// <summary>
        /// The injection-related times split between Divisor 100, used by TempoInjecaoRapida and
        /// TempoInjecao, and Divisor 10, used by TempoInjecaoPartida and InjecaoLag. Pick the pair
        /// by its exact name.
        /// </summary>
        public const int DivisorTempoInjecaoRapida = 100;

        public const int SomadorEscalaTemperatura = 20;

        public const int DivisorEscalaTemperatura = 1;

        public const int SomadorAvisoTemperaturaMotor = 20;

        public const int DivisorAvisoTemperaturaMotor = 1;

        public const int SomadorTemperaturaEletroventilador = 20;

        public const int DivisorTemperaturaEletroventilador = 1;

        public const int SomadorMarchaLentaTemperatura = 20;

        public const int DivisorMarchaLentaTemperatura = 1;

        public const int SomadorInjecaoRapidaTemperaturaMotorQuente = 20;

        public const int DivisorInjecaoRapidaTemperaturaMotorQuente = 1;

        public const int SomadorNitroTemperaturaMinima = 20;

        public const int DivisorNitroTemperaturaMinima = 1;

        public const int SomadorVelocidade = 0;

        public const int DivisorVelocidade = 10;

        /// <summary>
        /// Same values as SomadorMap/DivisorMap (100 and 100), kept as a separate pair.
        /// </summary>
        public const int SomadorEscalaPressao = 100;

        public const int DivisorEscalaPressao = 100;

        public const int SomadorPressaoBoosterControl = 11;

        public const int DivisorPressaoBoosterControl = 10;

        public const int SomadorPressaoMaximaTurbo = 10;

        public const int DivisorPressaoMaximaTurbo = 10;

        /// <summary>
        /// The anti-lag minimum pressure uses Somador 10, like the turbo maximum pairs, not the 11
        /// of the booster pressures. The nitro minimum pressure just below uses 0.
        /// </summary>
        public const int SomadorAntiLagPressaoMinima = 10;

        public const int DivisorAntiLagPressaoMinima = 10;

        public const int SomadorCheckControlAvisoExcessoPressao = 11;

        public const int DivisorCheckControlAvisoExcessoPressao = 10;

        public const int SomadorCheckControlPressaoOleoDesligaMotor = 11;

        public const int DivisorCheckControlPressaoOleoDesligaMotor = 10;

        public const int SomadorNitroPressaoMinima = 0;

        public const int DivisorNitroPressaoMinima = 10;

        public const int SomadorAlarmePressaoMinimaCombustivel = 0;

        public const int DivisorAlarmePressaoMinimaCombustivel = 10;

        /// <summary>
        /// Closes the region as the Somador for the Sonda map. It has the same value, 0, as
        /// SomadorSonda.
        /// </summary>
        public const int SomadorSondaMapa = 0;
        #endregion

        /// <summary>
        /// Convenience overload for callers without values for the generic version's last two
        /// parameters. It fixes the type argument to int and passes null for both. It returns the
        /// generic call's result directly, so any exception it raises reaches the caller unchanged.
        /// Nothing is done to the reader before the call.
        /// </summary>
        public static Model.EFI DeserializeEFI(Services.DeviceEFI.AlmetoDevice device, Semver.SemVersion versao, StreamExtensions.TrackAddressBinaryReader reader) => DeserializeEFI<int>(device, versao, reader, null, null);
    }
}
