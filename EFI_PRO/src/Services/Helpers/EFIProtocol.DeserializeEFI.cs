/*
 * Reads a tune image from a binary stream, one field at a time in a fixed order, into locals that
 * already hold default values. It then builds a Model.EFI from those locals through the Convert*
 * and Coerce* helpers. All reads sit inside one try block. If the stream runs out, an
 * EndOfStreamException ends the reading, and every field not yet read keeps its default, so a
 * short image still yields a full model. The device and versao values decide how some fields are
 * scaled and are passed on to the converters that depend on them. NotifyProgress reports
 * percentages at fixed points, and SerializeEFI's short overload forwards to its generic form.
 */
using System;
using System.Linq;
using StreamExtensions;
using System.IO;
using EFI_PRO.Services.DeviceEFI;
using ALMETO.Core;
using System.Windows;
using ALMETO.Infrastructure.Models;
using EFI_PRO.Model;
using EFI_PRO.Settings;
using System.Diagnostics;
using Semver;

namespace EFI_PRO.Services.Helpers
{
	partial class EFIProtocol
	{
		/// <summary>
		/// The reader must be positioned at the start of the tune image, since every read advances
		/// it and fields are located only by their order. Progress values are built by passing an
		/// integer percentage from 40 to 100 through NotifyProgress along with progressFactory and
		/// progress. The returned model carries versao and device, and any bytes beyond the known
		/// fields end up in its Extra property.
		/// </summary>
		public static Model.EFI DeserializeEFI<T>(AlmetoDevice device, SemVersion versao, TrackAddressBinaryReader reader, IProgress<T> progress, Func<int, T> progressFactory)
		{
			// Kept as the model's name when the stream ends before the name field is read.
			var nome = "Ajuste";
			// Every array is created at its final size before any read, so a truncated stream
			// still hands zero-filled arrays of the right shape to the converters below.
			var pontoRpm = new UInt16[NumLinhasMapas];
			var pontoMap = new UInt16[NumColunasMap];
			var pontoTempMotor = new UInt16[NumColunasTemperatura];
			var pontoTempAr = new UInt16[NumColunasTemperatura];
			var pontoTps = new UInt16[NumColunasTps];
			// Two-dimensional tables are indexed [row, column], with one row per rpm line and one
			// column per TPS or MAP column.
			var injecaoTps1 = new UInt16[NumLinhasMapas, NumColunasTps];
			var injecaoTps2 = new UInt16[NumLinhasMapas, NumColunasTps];
			var injecaoMap1 = new UInt16[NumLinhasMapas, NumColunasMap];
			var injecaoMap2 = new UInt16[NumLinhasMapas, NumColunasMap];
			var injecaoTempMotor = new Byte[NumColunasTemperatura];
			var injecaoTempAr = new Byte[NumColunasTemperatura];
			var injecaoRpm = new Byte[NumLinhasMapas];
			var _injecaoSonda = new UInt16[NumColunasSonda];
			var injecaoBateria = new Byte[NumColunasBateria];
			var _injecaoCorrecaoTps = new Byte[NumColunasTps];
			var defasagemIgnicao = new UInt16[NumColunasDefasagemIgnicao];

			// Scalar defaults are zero except comandoVarFrequencia, which starts at 10, and ext1Ar
			// to ext3Ar, which start at the sensor classes' DefaultPressaoMaxima. These defaults
			// survive only when the stream ends before the matching field.
			Byte partidaFrio = 0, partidaQuente = 0, tempQuente = 0, ventLigar = 0, ventDesligar = 0, marchaLentaPartida = 0, marchaLentaTemp = 0, marchaLentaTeste = 0, marchaLentaEnriq = 0, injRapidaPulsoMax = 0, injRapidaPulsoTotal = 0, injRapidaMotorFrio = 0, injTipoMotor = 0, injModo = 0, presMaxTurbo = 0, numCilindros = 0, injDeadtime = 0, cortDescAtraso = 0, mlPonto = 0, dwellInicial = 0, dwellFinal = 0, ignicaoSinal = 0, configuracoes = 0, limRotacao = 0, cortArrancadaEnrq = 0, tipoSensExt = 0, ajSensExt = 0, configuracoes2 = 0, lag2Pressao = 0, lag2Tempo = 0, lag2Injecao = 0, alinhFase = 0, faseComando = 0, checkPresMap = 0, checkTemp = 0, checkDesligaInjecao = 0, ventLigar2 = 0, ventDesligar2 = 0, tipoSensExt2 = 0, ajSensExt2 = 0, tipoSensExt3 = 0, ajSensExt3 = 0, nitroInjecao = 0, boosterModo = 0, boosterPressao1 = 0, boosterTempo1 = 0, boosterPressao2 = 0, boosterTempo2 = 0, boosterPressao3 = 0, boosterTempo3 = 0, comandoVarTps = 0, configuracoes3 = 0, checkOleo = 0, tempPartida = 0, enrqPartida = 0, dentesFonica = 0, faltaFonica = 0, velCtrlPonto = 0, atrCtrlPonto = 0, velMinPonto = 0, cortAquecimentoEnrq = 0, enrqEletrovent = 0, configuracoes4 = 0, tracaoModo = 0, corteArrancadaTps = 0, corteAquecimentoTps = 0, comandoVarFrequencia = 10, tracaoTempoTroca = 0, sensibilidadeSensorRotacao = 0, painelConectado = 0, ext1Ar = SensorExterno1.DefaultPressaoMaxima, ext2Ar = SensorExterno2.DefaultPressaoMaxima, ext3Ar = SensorExterno3.DefaultPressaoMaxima, tempoInjRapida = 0, varRapCarga = 0, desligaMotorAposTwoStep = 0, preCorteTempo = 0, antiLagTps = 0;
			UInt16 marchaLentaRpm = 0, injRapidaRpmMax = 0, cortDescRpm = 0, grauJanela = 0, maxRotacao = 0, rotacaoShiftLight = 0, tps1OffsetBaixo = 0, tps1OffsetAlto = 0, offsetDistr = 0, limRotacaoRpm = 0, cortArrancadaRpmInicial = 0, cortArrancadaPonto = 0, cortArrancadaRpmCorrecao = 0, ajRapidoInjA = 0, ajRapidoInjB = 0, ajRapidoIgnicaoTotal = 0, lag2Rotacao = 0, lag2Ponto = 0, alinhDente = 0, checkRpm = 0, rpmAquecimento = 0, nitroPonto = 0, boosterRpm1 = 0, boosterRpm2 = 0, boosterRpm3 = 0, comandoVarRpm = 0, dataloggerRpm = 0, cortAquecimentoPonto = 0, cortAquecimentoRpmCorrecao = 0, tracaoRpm = 0, preCorteRpm = 0;
			UInt16[] cortArrancadaRpmEstagio = new UInt16[NumEstagiosCorteArrancadaRpm], ctrlTracaoPonto = new UInt16[NumEstagiosControleTracaoPonto];
			Byte[] cortArrancadaTempoEstagio = new Byte[NumEstagiosCorteArrancadaRpm], ctrlTracaoTempo = new Byte[NumEstagiosControleTracaoPonto];
			// The third TPS and MAP injection tables have a single row, unlike the NumLinhasMapas
			// rows of the first two.
			var injecaoTps3 = new UInt16[1, NumColunasTps];
			var injecaoMap3 = new UInt16[1, NumColunasMap];
			// Axis scales come near the end of the stream, after the tables that use them, so they
			// are read late but converted first once reading is over.
			UInt16[] mapaRpmSmp = new UInt16[NumLinhasMapas], mapaTpsSmp = new UInt16[NumColunasTps], mapaMapSmp = new UInt16[NumColunasMap], mapaTempSmp = new UInt16[NumColunasTemperatura];

			Byte[] injecaoCorrecaoMap = new Byte[NumColunasMap];
			// The default of posTwoStepCorrecaoInjecao comes from
			// CoerceEnriquecimentoComNegativoBack(0) rather than a literal 0. extra starts empty,
			// so Extra is an empty array when ReadToEnd is never reached.
			Byte posTwoStepCorrecaoInjecao = CoerceEnriquecimentoComNegativoBack(0), posTwoStepTempo = 0;
			Byte[] extra = new Byte[0];

			// The order of the reads below is the stream layout itself. Adding, removing or
			// reordering a read, or changing a read's width, shifts every field after it.
			try
			{
				// The name takes a fixed NomeAjusteSize bytes whatever its length.
				nome = reader.ReadString(NomeAjusteSize, NomeFieldPath);
				pontoRpm = reader.ReadUshorts(NumLinhasMapas, PontoRpmFieldPath);
				pontoMap = reader.ReadUshorts(NumColunasMap, PontoMapFieldPath);
				pontoTempMotor = reader.ReadUshorts(NumColunasTemperatura, PontoTemperaturaMotorFieldPath);
				pontoTempAr = reader.ReadUshorts(NumColunasTemperatura, PontoTemperaturaArFieldPath);
				pontoTps = reader.ReadUshorts(NumColunasTps, PontoTpsFieldPath);

				// Each table is read as NumLinhasMapas rows by the given column count, so its byte
				// size is rows times columns times two.
				injecaoTps1 = reader.ReadUshorts(NumLinhasMapas, NumColunasTps, InjecaoTps1FieldPath);
				injecaoTps2 = reader.ReadUshorts(NumLinhasMapas, NumColunasTps, InjecaoTps2FieldPath);
				injecaoMap1 = reader.ReadUshorts(NumLinhasMapas, NumColunasMap, InjecaoMap1FieldPath);
				injecaoMap2 = reader.ReadUshorts(NumLinhasMapas, NumColunasMap, InjecaoMap2FieldPath);

				injecaoTempMotor = reader.ReadBytes(NumColunasTemperatura, InjecaoTemperaturaMotorFieldPath);
				injecaoTempAr = reader.ReadBytes(NumColunasTemperatura, InjecaoTemperaturaArFieldPath);
				injecaoRpm = reader.ReadBytes(NumLinhasMapas, InjecaoRpmFieldPath);
				// Discards one byte that belongs to no field, so the sonda correction and the
				// fields after it are read from their proper offsets.
				reader.SkipBytes(1);
				_injecaoSonda = reader.ReadUshorts(NumColunasSonda, InjecaoSondaFieldPath);
				injecaoBateria = reader.ReadBytes(NumColunasBateria, InjecaoBateriaFieldPath);
				_injecaoCorrecaoTps = reader.ReadBytes(NumColunasTps, InjecaoCorrecaoTpsFieldPath);

				partidaFrio = reader.ReadByte(PartidaFrioFieldPath);
				partidaQuente = reader.ReadByte(PartidaQuenteFieldPath);
				tempQuente = reader.ReadByte(TemperaturaQuenteFieldPath);
				ventLigar = reader.ReadByte(VentiladorLigarFieldPath);
				ventDesligar = reader.ReadByte(VentiladorDesligarFieldPath);
				marchaLentaPartida = reader.ReadByte(MarchaLentaPartidaFieldPath);
				marchaLentaTemp = reader.ReadByte(MarchaLentaTemperaturaFieldPath);
				// marchaLentaRpm is two bytes wide while its neighbours are one byte each, so the
				// widths here must follow the layout exactly.
				marchaLentaRpm = reader.ReadUInt16(MarchaLentaRpmFieldPath);
				marchaLentaTeste = reader.ReadByte(MarchaLentaTesteFieldPath);
				marchaLentaEnriq = reader.ReadByte(MarchaLentaEnriquecimentoFieldPath);
				
				injRapidaPulsoMax = reader.ReadByte(InjecaoRapidaPulsoMaximoFieldPath);
				injRapidaPulsoTotal = reader.ReadByte(InjecaoRapidaPulsoTotalFieldPath);
				injRapidaRpmMax = reader.ReadUInt16(InjecaoRapidaRpmMaximoFieldPath);
				injRapidaMotorFrio = reader.ReadByte(InjecaoRapidaMotorFrioFieldPath);
				injTipoMotor = reader.ReadByte(InjecaoTipoMotorFieldPath);
				injModo = reader.ReadByte(InjecaoModoInjecaoFieldPath);
				presMaxTurbo = reader.ReadByte(PressaoMaximoTurboFieldPath);
				numCilindros = reader.ReadByte(NumeroCilindrosFieldPath);
				injDeadtime = reader.ReadByte(DeadtimeInjetoresFieldPath);
				cortDescRpm = reader.ReadUInt16(CorteDesaceleracaoRpmFieldPath);
				cortDescAtraso = reader.ReadByte(CorteDesaceleracaoAtrasoFieldPath);

				mlPonto = reader.ReadByte(MarchaLentaPontoFieldPath);
				dwellInicial = reader.ReadByte(DwellIgnicaoInicialFieldPath);
				dwellFinal = reader.ReadByte(DwellIgnicaoFinalFieldPath);
				ignicaoSinal = reader.ReadByte(SinalIgnicaoFieldPath);
				configuracoes = reader.ReadByte(ConfiguracoesFieldPath);
				grauJanela = reader.ReadUInt16(GrauJanelaFieldPath);
				maxRotacao = reader.ReadUInt16(MaximaRotacaoFieldPath);
				rotacaoShiftLight = reader.ReadUInt16(RotacaoShiftLightFieldPath);
				tps1OffsetBaixo = reader.ReadUInt16(Tps1OffsetBaixoFieldPath);
				tps1OffsetAlto = reader.ReadUInt16(Tps1OffsetAltoFieldPath);
				offsetDistr = reader.ReadUInt16(OffsetDistribuidorFieldPath);
				limRotacao = reader.ReadByte(LimitadorRotacaoFieldPath);
				// Another single padding byte. The same one-byte skips recur before several later
				// UInt16 and UInt16-array reads.
				reader.SkipBytes(1);
				limRotacaoRpm = reader.ReadUInt16(LimitadorRotacaoRpmFieldPath);
				cortArrancadaRpmInicial = reader.ReadUInt16(CorteArrancadaRpmInicialFieldPath);
				cortArrancadaPonto = reader.ReadUInt16(CorteArrancadaPontoFieldPath);
				cortArrancadaRpmCorrecao = reader.ReadUInt16(CorteArrancadaRpmCorrecaoFieldPath);
				cortArrancadaEnrq = reader.ReadByte(CorteArrancadaEnriquecimentoFieldPath);
				reader.SkipBytes(1);
				// The stage rpm values and the stage times are stored as two separate arrays of
				// NumEstagiosCorteArrancadaRpm entries each, not interleaved.
				cortArrancadaRpmEstagio = reader.ReadUshorts(NumEstagiosCorteArrancadaRpm, CorteArrancadaRpmEstagioFieldPath);
				cortArrancadaTempoEstagio = reader.ReadBytes(NumEstagiosCorteArrancadaRpm, CorteArrancadaTempoEstagioFieldPath);
				reader.SkipBytes(1);
				ajRapidoInjA = reader.ReadUInt16(AjusteRapidoInjecaoAFieldPath);
				ajRapidoInjB = reader.ReadUInt16(AjusteRapidoInjecaoBFieldPath);
				ajRapidoIgnicaoTotal = reader.ReadUInt16(AjusteRapidoIgnicaoTotalFieldPath);
				tipoSensExt = reader.ReadByte(TipoSensorExternoFieldPath);
				ajSensExt = reader.ReadByte(AjusteSensorExternoFieldPath);
				configuracoes2 = reader.ReadByte(Configuracoes2FieldPath);
				lag2Pressao = reader.ReadByte(Lag2PressaoFieldPath);
				lag2Rotacao = reader.ReadUInt16(Lag2RotacaoFieldPath);
				lag2Tempo = reader.ReadByte(Lag2TempoFieldPath);
				reader.SkipBytes(1);
				lag2Ponto = reader.ReadUInt16(Lag2PontoFieldPath);
				lag2Injecao = reader.ReadByte(Lag2InjecaoFieldPath);
				alinhFase = reader.ReadByte(AlinhamentoRodaFieldPath);
				alinhDente = reader.ReadUInt16(AlinhamentoDenteFieldPath);
				faseComando = reader.ReadByte(FaseComandoFieldPath);
				reader.SkipBytes(1);
				checkRpm = reader.ReadUInt16(CheckControlRotacaoFieldPath);
				checkPresMap = reader.ReadByte(CheckControlPressaoFieldPath);
				checkTemp = reader.ReadByte(CheckControlTemperaturaFieldPath);
				checkDesligaInjecao = reader.ReadByte(CheckControlBicoAbertoFieldPath);
				ventLigar2 = reader.ReadByte(Ventilador2LigarFieldPath);
				ventDesligar2 = reader.ReadByte(Ventilador2DesligarFieldPath);
				reader.SkipBytes(1);
				rpmAquecimento = reader.ReadUInt16(RpmAquecimentoFieldPath);
				tipoSensExt2 = reader.ReadByte(TipoSensorExterno2FieldPath);
				ajSensExt2 = reader.ReadByte(AjusteSensorExterno2FieldPath);
				tipoSensExt3 = reader.ReadByte(TipoSensorExterno3FieldPath);
				ajSensExt3 = reader.ReadByte(AjusteSensorExterno3FieldPath);
				nitroPonto = reader.ReadUInt16(NitroPontoFieldPath);

				// The 40 percent report is the only one made while reading is still in progress.
				NotifyProgress(progress, progressFactory, 40);

				nitroInjecao = reader.ReadByte(NitroInjecaoFieldPath);
				boosterModo = reader.ReadByte(BoosterModoFieldPath);
				boosterPressao1 = reader.ReadByte(BoosterPressao1FieldPath);
				boosterTempo1 = reader.ReadByte(BoosterTempo1FieldPath);
				boosterRpm1 = reader.ReadUInt16(BoosterRpm1FieldPath);
				boosterPressao2 = reader.ReadByte(BoosterPressao2FieldPath);
				boosterTempo2 = reader.ReadByte(BoosterTempo2FieldPath);
				boosterRpm2 = reader.ReadUInt16(BoosterRpm2FieldPath);
				boosterPressao3 = reader.ReadByte(BoosterPressao3FieldPath);
				boosterTempo3 = reader.ReadByte(BoosterTempo3FieldPath);
				boosterRpm3 = reader.ReadUInt16(BoosterRpm3FieldPath);
				comandoVarRpm = reader.ReadUInt16(ComandoVariavelRpmFieldPath);
				comandoVarTps = reader.ReadByte(ComandoVariavelTpsFieldPath);
				configuracoes3 = reader.ReadByte(Configuracoes3FieldPath);
				// These two values are not kept, but the reads still move the stream past their
				// bytes so the later fields line up.
				reader.ReadByte(TempoCorteFieldPath);
				reader.ReadByte(TempoIntervaloFieldPath);

				// Reads only one row for each third table, matching the single-row arrays created
				// above.
				injecaoTps3 = reader.ReadUshorts(1, NumColunasTps, InjecaoTps3FieldPath);
				injecaoMap3 = reader.ReadUshorts(1, NumColunasMap, InjecaoMap3FieldPath);

				checkOleo = reader.ReadByte(CheckControlOleoFieldPath);
				tempPartida = reader.ReadByte(TempoAposPartidaFieldPath);
				enrqPartida = reader.ReadByte(EnriquecimentoAposPartidaFieldPath);
				dentesFonica = reader.ReadByte(DentesFonicaFieldPath);
				faltaFonica = reader.ReadByte(FalhaFonicaFieldPath);
				reader.SkipBytes(1);
				ctrlTracaoPonto = reader.ReadUshorts(NumEstagiosControleTracaoPonto, ControleTracaoPontoFieldPath);
				ctrlTracaoTempo = reader.ReadBytes(NumEstagiosControleTracaoPonto, ControleTracaoTempoFieldPath);
				reader.SkipBytes(1);
				dataloggerRpm = reader.ReadUInt16(DataloggerRpmFieldPath);
				velCtrlPonto = reader.ReadByte(VelocidadeControlePontoFieldPath);
				atrCtrlPonto = reader.ReadByte(AtrasoControlePontoFieldPath);
				velMinPonto = reader.ReadByte(VelocidadeMinimaPontoFieldPath);
				reader.SkipBytes(1);
				cortAquecimentoPonto = reader.ReadUInt16(CorteAquecimentoPontoFieldPath);
				cortAquecimentoRpmCorrecao = reader.ReadUInt16(CorteAquecimentoRpmCorrecaoFieldPath);
				cortAquecimentoEnrq = reader.ReadByte(CorteAquecimentoEnriquecimentoFieldPath);
				enrqEletrovent = reader.ReadByte(EletroventiladorEnriquecimentoFieldPath);
				configuracoes4 = reader.ReadByte(Configuracoes4FieldPath);
				reader.SkipBytes(1);
				tracaoRpm = reader.ReadUInt16(TracaoPontoRpmFieldPath);
				tracaoModo = reader.ReadByte(TracaoPontoModoFieldPath);
				corteArrancadaTps = reader.ReadByte(CorteArrancadaTpsFieldPath);
				corteAquecimentoTps = reader.ReadByte(CorteAquecimentoTpsFieldPath);
				comandoVarFrequencia = reader.ReadByte(ComandoVariavelFrequenciaFieldPath);
				tracaoTempoTroca = reader.ReadByte(TracaoTempoTrocaFieldPath);
				sensibilidadeSensorRotacao = reader.ReadByte(SensibilidadeSensorRotacaoFieldPath);
				// The ignition offset curve has NumColunasDefasagemIgnicao values. Its rpm axis is
				// not stored in the stream and is built further down.
				defasagemIgnicao = reader.ReadUshorts(NumColunasDefasagemIgnicao, DefasagemIgnicaoFieldPath);
				// The byte read here is later cast directly to TipoPainelCan.
				painelConectado = reader.ReadByte(PaienlConectadoFieldPath);

				// IsVersaoAnterior picks how the three external pressure bytes are read. For older
				// module versions each byte is divided by 10, and byte divided by int is integer
				// division, so the value is already truncated before decimal.Truncate. For
				// example, a stored 157 becomes 15 and a stored 9 becomes 0.
				if (IsVersaoAnterior(device, versao))
				{
					ext1Ar = (byte)decimal.Truncate(reader.ReadByte(Externo1PressaoMaximaFieldPath) / 10);
					ext2Ar = (byte)decimal.Truncate(reader.ReadByte(Externo2PressaoMaximaFieldPath) / 10);
					ext3Ar = (byte)decimal.Truncate(reader.ReadByte(Externo3PressaoMaximaFieldPath) / 10);
				}
				else
				{
					// For current versions the stored bytes are used unchanged.
					ext1Ar = reader.ReadByte(Externo1PressaoMaximaFieldPath);
					ext2Ar = reader.ReadByte(Externo2PressaoMaximaFieldPath);
					ext3Ar = reader.ReadByte(Externo3PressaoMaximaFieldPath);
				}

				// Raw axis scales for rpm, TPS, MAP and temperature. If the stream ends before
				// this point, they stay zero-filled and the converters receive all-zero axes.
				mapaRpmSmp = reader.ReadUshorts(NumLinhasMapas, EscalaRotacaoFieldPath);
				mapaTpsSmp = reader.ReadUshorts(NumColunasTps, EscalaTpsFieldPath);
				mapaMapSmp = reader.ReadUshorts(NumColunasMap, EscalaMapFieldPath);
				mapaTempSmp = reader.ReadUshorts(NumColunasTemperatura, EscalaTemperaturaFieldPath);

				// Fields from here on are the last in the layout, so images that end earlier leave
				// them at their defaults.
				tempoInjRapida = reader.ReadByte(TempoInjecaoRapidaFieldPath);
				varRapCarga = reader.ReadByte(VariacaoCargaRapidaFieldPath);
				desligaMotorAposTwoStep = reader.ReadByte(DesligaMotorAposTwoStepPath);
				reader.SkipBytes(1);
				preCorteRpm = reader.ReadUInt16(PreCorteLimitadorRpmFieldPath);
				preCorteTempo = reader.ReadByte(PreCorteLimitadorTempoFieldPath);
				antiLagTps = reader.ReadByte(AntiLagTpsAtivacaoFieldPath);

				// The MAP correction curve is one byte per MAP column, unlike the two-byte
				// injection tables.
				injecaoCorrecaoMap = reader.ReadBytes(NumColunasMap, InjecaoCorrecaoMapFieldPath);
				posTwoStepCorrecaoInjecao = reader.ReadByte(PosTwoStepCorrecaoInjecaoFieldPath);
				posTwoStepTempo = reader.ReadByte(PosTwoStepTempoFieldPath);

				// Whatever follows the last known field is kept byte for byte in extra, so it can
				// be carried along in the model's Extra.
				extra = reader.ReadToEnd();
			}
			catch (EndOfStreamException)
			{
				// Only EndOfStreamException is caught, and any other exception leaves the method.
				// Values read before the failing read are kept, and the stream position is written
				// to the debug output.
				System.Diagnostics.Debug.WriteLine(string.Format("Lendo arquivo EFI: Final de stream em {0}", reader.BaseStream.Position));
			}
			// Reported whether reading finished or stopped early.
			NotifyProgress(progress, progressFactory, 50);

			// Each axis is converted once and reused by every map that shares it. For example, the
			// temperature axis serves both the engine and the air ignition maps and both
			// temperature corrections.
			var mapaRpmSmpConvertido = ConvertLinhasRotacao(mapaRpmSmp);
			var mapaTpsSmpConvertido = ConvertColunasTps(mapaTpsSmp);
			var mapaMapSmpConvertido = ConvertColunasMap(mapaMapSmp);
			var mapaTempSmpConvertido = ConvertColunasTemperatura(mapaTempSmp);
			// The battery axis is built without input from the stream.
			var injBateriaSmpConvertido = ConvertColunasBateria();

			// Each ignition map pairs a converted axis with the point array read for it, so their
			// lengths come from the same constants.
			var efi = new EFI_PRO.Model.EFI(nome)
			{
				VersaoModulo = versao,
				Device = device,
				MapaPontoRPM = ConvertToMapaIgnicao(mapaRpmSmpConvertido, pontoRpm),
				MapaPontoMAP = ConvertToMapaIgnicao(mapaMapSmpConvertido, pontoMap),
				MapaPontoTPS = ConvertToMapaIgnicao(mapaTpsSmpConvertido, pontoTps),
				MapaPontoTemperaturaMotor = ConvertToMapaIgnicao(mapaTempSmpConvertido, pontoTempMotor),
				MapaPontoTemperaturaAr = ConvertToMapaIgnicao(mapaTempSmpConvertido, pontoTempAr),
			};

			NotifyProgress(progress, progressFactory, 55);

			// The collection order is significant. The first table goes through
			// ConvertToMapaInjecao, the second through ConvertToMapaInjecaoPwm, and the third
			// through ConvertToMapaInjecao with only the first rpm value, via Take(1), to match
			// its single row.
			efi.MapaInjecaoTPSCollection.Add(ConvertToMapaInjecao(mapaRpmSmpConvertido, mapaTpsSmpConvertido, injecaoTps1));
			efi.MapaInjecaoTPSCollection.Add(ConvertToMapaInjecaoPwm(mapaRpmSmpConvertido, mapaTpsSmpConvertido, injecaoTps2));
			efi.MapaInjecaoTPSCollection.Add(ConvertToMapaInjecao(mapaRpmSmpConvertido.Take(1).ToList(), mapaTpsSmpConvertido, injecaoTps3));

			NotifyProgress(progress, progressFactory, 60);

			// The MAP tables follow the same order and conversions as the TPS tables, with the MAP
			// axis as columns.
			efi.MapaInjecaoMAPCollection.Add(ConvertToMapaInjecao(mapaRpmSmpConvertido, mapaMapSmpConvertido, injecaoMap1));
			efi.MapaInjecaoMAPCollection.Add(ConvertToMapaInjecaoPwm(mapaRpmSmpConvertido, mapaMapSmpConvertido, injecaoMap2));
			efi.MapaInjecaoMAPCollection.Add(ConvertToMapaInjecao(mapaRpmSmpConvertido.Take(1).ToList(), mapaMapSmpConvertido, injecaoMap3));

			NotifyProgress(progress, progressFactory, 65);

			NotifyProgress(progress, progressFactory, 70);

			// The engine and air temperature corrections share the converted temperature axis.
			efi.MapaInjecaoTemperaturaMotor = ConvertToMapaCorrecao(mapaTempSmpConvertido, injecaoTempMotor);
			efi.MapaInjecaoTemperaturaAr = ConvertToMapaCorrecao(mapaTempSmpConvertido, injecaoTempAr);

			NotifyProgress(progress, progressFactory, 75);

			efi.CorrecaoInjecaoRPM = ConvertToMapaCorrecao(mapaRpmSmpConvertido, injecaoRpm);
			// The battery correction uses its own converter and the battery axis built above
			// instead of a stream-read scale.
			efi.CorrecaoInjecaoBateria = ConvertToMapaCorrecaoBateria(injBateriaSmpConvertido, injecaoBateria);
			efi.CorrecaoInjecaoTPS = ConvertToMapaCorrecao(mapaTpsSmpConvertido, _injecaoCorrecaoTps);
			// Uses injecaoCorrecaoMap, which is read near the end of the layout, so an older short
			// image gives an all-zero MAP correction.
			efi.CorrecaoInjecaoMAP = ConvertToMapaCorrecao(mapaMapSmpConvertido, injecaoCorrecaoMap);

			NotifyProgress(progress, progressFactory, 80);

			NotifyProgress(progress, progressFactory, 85);

			// The current temperature unit setting is copied onto each fan Temperatura. The raw
			// bytes are turned into values by CoerceTemperaturaEletroventiladorToDecimal.
			var unitTemp = EFISettings.Default.TemperatureUnit;
			// Two fan stages, each from its own on/off byte pair. The air-conditioning flag for
			// both comes from configuracoes3, through CoerceAcionamentoArCondEletroV1 and
			// CoerceAcionamentoArCondEletroV2.
			efi.Eletroventilador = new EFI_PRO.Model.Eletroventilador
			{
				Estagios =
				{
					new EstagioEletroventilador(
						new Temperatura(CoerceTemperaturaEletroventiladorToDecimal(ventLigar)) { ValueUnit = unitTemp }, 
						new Temperatura(CoerceTemperaturaEletroventiladorToDecimal(ventDesligar)) { ValueUnit = unitTemp })
					{ AcionamentoArCondicionado = CoerceAcionamentoArCondEletroV1(configuracoes3) },
					new EstagioEletroventilador(
						new Temperatura(CoerceTemperaturaEletroventiladorToDecimal(ventLigar2)) { ValueUnit = unitTemp }, 
						new Temperatura(CoerceTemperaturaEletroventiladorToDecimal(ventDesligar2)) { ValueUnit = unitTemp })
					{ AcionamentoArCondicionado = CoerceAcionamentoArCondEletroV2(configuracoes3) }
				},
				Enriquecimento = enrqEletrovent
			};

			// The configuracoes bytes are each passed to several converters from here on, so one
			// stored byte feeds several sections of the model.
			efi.ControleMarchaLenta = ConvertToMarchaLenta(marchaLentaPartida, marchaLentaTemp, marchaLentaRpm, marchaLentaTeste, marchaLentaEnriq, mlPonto, configuracoes2);

			efi.InjecaoRapida = ConvertToInjecaoRapida(injRapidaMotorFrio, injRapidaPulsoMax, injRapidaPulsoTotal, injRapidaRpmMax, tempoInjRapida, varRapCarga);
			efi.AjusteRapidoInjecao = ConvertToAjusteInjecao(ajRapidoInjA, ajRapidoInjB);
			// device and versao go to the converters whose reading of the values depends on the
			// module version.
			efi.ConfiguracoesInjecao = ConvertToConfiguracoesInjecao(device, versao, maxRotacao, presMaxTurbo, injDeadtime, injTipoMotor, configuracoes, injModo, configuracoes2, configuracoes3, tps1OffsetBaixo, tps1OffsetAlto);
			// Ignition settings gather values from across the whole stream, including all four
			// configuracoes bytes and the trigger-wheel tooth counts read late.
			efi.ConfiguracoesIgnicao = ConvertToConfiguracoesIgnicao(ignicaoSinal, dentesFonica, faltaFonica, alinhFase, alinhDente, offsetDistr, grauJanela, numCilindros, dwellInicial, dwellFinal, configuracoes2, faseComando, configuracoes, configuracoes3, configuracoes4, sensibilidadeSensorRotacao);
			efi.CorteDesaceleracao = ConvertToCorteDesaceleracao(cortDescRpm, cortDescAtraso);
			efi.CheckControl = ConvertToCheckControl(checkRpm, checkPresMap, checkTemp, checkDesligaInjecao, checkOleo, rotacaoShiftLight);
			efi.LimitadorRotacao = ConvertToLimitadorRotacao(limRotacao, limRotacaoRpm, preCorteRpm, preCorteTempo);

			// The launch cut combines early fields with later ones such as dataloggerRpm,
			// corteArrancadaTps and the two post two-step values, so each of those keeps its
			// default when the image ends before it.
			efi.CorteArrancada = ConvertToCorteArrancada(device, versao, cortArrancadaRpmInicial, cortArrancadaPonto, cortArrancadaRpmCorrecao, cortArrancadaEnrq, cortArrancadaRpmEstagio, cortArrancadaTempoEstagio, configuracoes2, dataloggerRpm, corteArrancadaTps, desligaMotorAposTwoStep, posTwoStepCorrecaoInjecao, posTwoStepTempo);
			// Anti-lag combines the lag2 fields with antiLagTps, which is read near the end.
			efi.AntiLag = ConvertToAntiLag(configuracoes2, lag2Pressao, lag2Rotacao, lag2Tempo, lag2Ponto, lag2Injecao, antiLagTps);
			efi.Nitro = ConvertToNitro(device, versao, nitroPonto, nitroInjecao);

			efi.Booster = ConvertToBooster(boosterModo, boosterPressao1, boosterTempo1, boosterRpm1, boosterPressao2, boosterTempo2, boosterRpm2, boosterPressao3, boosterTempo3, boosterRpm3, configuracoes3);
			efi.ComandoVariavel = ConvertToComandoVariavel(comandoVarRpm, comandoVarTps, comandoVarFrequencia);

			efi.ControleTracaoPonto = ConvertToControleTracaoPonto(tracaoModo, velCtrlPonto, atrCtrlPonto, velMinPonto, ctrlTracaoPonto, ctrlTracaoTempo, tracaoRpm, tracaoTempoTroca);
			efi.CorteAquecimento = ConvertToCorteAquecimento(device, versao, rpmAquecimento, cortAquecimentoPonto, cortAquecimentoRpmCorrecao, cortAquecimentoEnrq, corteAquecimentoTps);
			efi.CorrecaoInjecaoAposPartida = ConvertToCorrecaoInjecaoAposPartida(tempPartida, enrqPartida);

			efi.SensorSonda = ConvertToSensorSonda(configuracoes, configuracoes2);
			efi.SensorTemperaturaMotor = ConvertToSensorTemperaturaMotor(configuracoes);
			efi.SensorTemperaturaAr = ConvertToSensorTemperaturaAr(configuracoes);
			// ext1Ar to ext3Ar arrive already scaled by the version branch above.
			efi.SensorExterno1 = ConvertToSensorExterno1(device, versao, tipoSensExt, ajSensExt, ext1Ar);
			efi.SensorExterno2 = ConvertToSensorExterno2(device, versao, tipoSensExt2, ajSensExt2, ext2Ar);
			efi.SensorExterno3 = ConvertToSensorExterno3(device, versao, tipoSensExt3, ajSensExt3, ext3Ar);

			// The stored ignition trim is coerced by CoercePontoIgnicao before it is wrapped in a
			// PontoIgnicao.
			efi.AjusteRapidoIgnicaoTotal = new PontoIgnicao(CoercePontoIgnicao(ajRapidoIgnicaoTotal));
			// The sonda correction is read as UInt16 values, not bytes, and is converted without a
			// separate axis.
			efi.CorrecaoSonda = ConvertToCorrecaoSonda(_injecaoSonda);
			efi.InjecaoPartida = ConvertToInjecaoPartida(partidaFrio, partidaQuente, tempQuente);

			// The offset curve is converted to ignition points first and then paired with a
			// generated rpm axis.
			var corPontoFiltrado = ConvertToPontoIgnicao(defasagemIgnicao);

			// The axis has NumColunasDefasagemIgnicao points at n * DivisorSondaMapa +
			// DivisorSondaMapa for n from 0, that is, one step, two steps and so on. With a step
			// of d, the values are d, 2d, 3d.
			efi.MapaDefasagem = ConvertToMapaSimplificadoIgnicao( (Enumerable.Range(0, NumColunasDefasagemIgnicao).Select(n => new RPM((ushort)(n * DivisorSondaMapa + DivisorSondaMapa))).ToList()), corPontoFiltrado);

			// The raw byte is cast to TipoPainelCan with no check in this method.
			efi.PainelCan = new Model.PainelCan((TipoPainelCan)painelConectado);
			// Hands over the trailing bytes so they remain part of the model.
			efi.Extra = extra;
			

			// Reported just before returning, after every section has been assigned.
			NotifyProgress(progress, progressFactory, 100);
			return efi;
		}


		/// <summary>
		/// Calls the generic SerializeEFI with int as the type argument and null for both the
		/// progress object and the progress factory.
		/// </summary>
		public static void SerializeEFI(AlmetoDevice device, SemVersion versao, Model.EFI efi, ExtendedBinaryWriter writer)
		{
			SerializeEFI<int>(device, versao, efi, writer, null, null);
		}



	}
}
