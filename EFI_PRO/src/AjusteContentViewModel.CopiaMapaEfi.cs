/*
 * Copies every setting of a given EFI model into the already loaded MapaEFI, assigning into its
 * existing sub-objects instead of replacing MapaEFI. The order is: set _isCopyingMapaEfi, write
 * the RPM, TPS, MAP and motor temperature axis values with their scale checks off, copy the
 * injection and ignition configuration scalars, then copy each table through CopyMapa together
 * with the view-model that shows it, then the remaining module groups and sensors. Tables, banks
 * and stages are matched by position, so source and MapaEFI must line up in size. It ends by
 * clearing the flag and calling OnModoInjecaoChanged once on the copied injection configuration.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using EFI_PRO.Model;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using Microsoft.Practices.Prism.ViewModel;

namespace EFI_PRO
{
	internal partial class AjusteContentViewModel : NotificationObject
	{
		// Note: especificidades foram deixadas aqui para que haja um único pto centralizado de onde leiutura acontece
		private void CopyMapaEfi(EFI efi)
		{
			// Stays set for the whole copy and is cleared only at the very end, just before
			// OnModoInjecaoChanged, so that final call runs with the flag down.
			_isCopyingMapaEfi = true;

			MapaEFI.VersaoModulo = efi.VersaoModulo;
			MapaEFI.Device = efi.Device;

			// Disable all checking while the values are copied
			int i = 0;
			// Verification is turned off on every bank view-model of both injection collections
			// and on both PWM views, and stays off while the RPM, TPS and MAP axes are written; it
			// is turned back on only after the MAP axis.
			foreach (var child in MapaInjecaoMAPCollectionItem.Content)
			{
				child.Content.DisableMaxAndMinVerification();
			}
			foreach (var child in MapaInjecaoTPSCollectionItem.Content)
			{
				child.Content.DisableMaxAndMinVerification();
			}
			MapaPwmMapItem.Content.DisableMaxAndMinVerification();
			MapaPwmTpsItem.Content.DisableMaxAndMinVerification();

			// The RPM scale's value check is off only around this loop, so each axis point can be
			// written without being checked against its neighbours' old values.
			_escalaRpm.DisableValueCheck();
			// Walks the first row of the source RPM correction table and writes each cell's
			// Carga.Rotacoes into the cell at the same position in MapaEFI's first row. For
			// example, with three source cells the writes go to elements 0, 1 and 2. ElementAt
			// throws if MapaEFI's row has fewer cells than the source row.
			foreach (var item in efi.CorrecaoInjecaoRPM.AsGenericEnumerable().First().AsGenericEnumerable())
			{
				MapaEFI.CorrecaoInjecaoRPM.AsGenericEnumerable().First().AsGenericEnumerable().ElementAt(i++).Carga.Rotacoes = item.Carga.Rotacoes;
			}
			_escalaRpm.EnableValueCheck();

			// Reset so the TPS axis starts again at position 0 and does not continue from where
			// the RPM loop stopped.
			i = 0;
			_escalaTps.DisableValueCheck();
			// Same positional copy as for RPM, but the value written is Carga.Porcentagem.
			foreach (var item in efi.CorrecaoInjecaoTPS.AsGenericEnumerable().First().AsGenericEnumerable())
			{
				MapaEFI.CorrecaoInjecaoTPS.AsGenericEnumerable().First().AsGenericEnumerable().ElementAt(i++).Carga.Porcentagem = item.Carga.Porcentagem;
			}
			_escalaTps.EnableValueCheck();

			i = 0;
			_escalaMap.DisableValueCheck();
			// The MAP axis is read from the first row of bank 0 only. Only bank 0's row is written
			// here, by position, with the load's Pressao.
			foreach (var pressao in efi.MapaInjecaoMAPCollection.First()
				.AsGenericEnumerable().First()
				.AsGenericEnumerable()
				.Select(x => x.Carga))
			{
				MapaEFI.MapaInjecaoMAPCollection.First().AsGenericEnumerable().First().AsGenericEnumerable().ElementAt(i++).Carga.Pressao = pressao.Pressao;
			}
			_escalaMap.EnableValueCheck();

			// Verification on both PWM views and on every bank comes back on here. This happens
			// before the temperature axis and before any table is copied.
			MapaPwmMapItem.Content.EnableMaxAndMinVerification();
			MapaPwmTpsItem.Content.EnableMaxAndMinVerification();
			foreach (var child in MapaInjecaoMAPCollectionItem.Content)
			{
				child.Content.EnableMaxAndMinVerification();
			}
			foreach (var child in MapaInjecaoTPSCollectionItem.Content)
			{
				child.Content.EnableMaxAndMinVerification();
			}

			i = 0;
			// The temperature axis is written with only its own scale check off. The injection
			// views already have verification on again at this point.
			_escalaTemperatura.DisableValueCheck();
			foreach (var item in efi.MapaInjecaoTemperaturaMotor.AsGenericEnumerable().First().AsGenericEnumerable())
			{
				MapaEFI.MapaInjecaoTemperaturaMotor.AsGenericEnumerable().First().AsGenericEnumerable().ElementAt(i++).Carga.Graus = item.Carga.Graus;
			}
			_escalaTemperatura.EnableValueCheck();


			// Injection configuration is copied field by field into the existing
			// ConfiguracoesInjecao object.
			MapaEFI.ConfiguracoesInjecao.DeadTimeInjetores  = efi.ConfiguracoesInjecao.DeadTimeInjetores;
			MapaEFI.ConfiguracoesInjecao.ModoInjecao  = efi.ConfiguracoesInjecao.ModoInjecao;
			MapaEFI.ConfiguracoesInjecao.PressaoMaximaTurbo = efi.ConfiguracoesInjecao.PressaoMaximaTurbo;
			MapaEFI.ConfiguracoesInjecao.RotacaoMaxima = efi.ConfiguracoesInjecao.RotacaoMaxima;
			MapaEFI.ConfiguracoesInjecao.SaidaBanca3 = efi.ConfiguracoesInjecao.SaidaBanca3;
			// Keeps saidaBanca3Anterior equal to the value just copied, so the stored previous
			// value and the model agree after the copy.
			saidaBanca3Anterior = efi.ConfiguracoesInjecao.SaidaBanca3;
			MapaEFI.ConfiguracoesInjecao.TipoBancoInjetores = efi.ConfiguracoesInjecao.TipoBancoInjetores;
			MapaEFI.ConfiguracoesInjecao.TipoInjecaoMotor = efi.ConfiguracoesInjecao.TipoInjecaoMotor;
			MapaEFI.ConfiguracoesInjecao.TipoInjecaoRapida = efi.ConfiguracoesInjecao.TipoInjecaoRapida;
			MapaEFI.ConfiguracoesInjecao.TipoMapaInjecao = efi.ConfiguracoesInjecao.TipoMapaInjecao;
			MapaEFI.ConfiguracoesInjecao.TipoMarchaLenta = efi.ConfiguracoesInjecao.TipoMarchaLenta;
			MapaEFI.ConfiguracoesInjecao.TpsOffsetAlto  = efi.ConfiguracoesInjecao.TpsOffsetAlto;
			MapaEFI.ConfiguracoesInjecao.TpsOffsetBaixo = efi.ConfiguracoesInjecao.TpsOffsetBaixo;

			// Ignition configuration is copied field by field in the same way as the injection
			// configuration.
			MapaEFI.ConfiguracoesIgnicao.AjusteDistribuidor = efi.ConfiguracoesIgnicao.AjusteDistribuidor;
			MapaEFI.ConfiguracoesIgnicao.AlinhamentoPrimeiroDente = efi.ConfiguracoesIgnicao.AlinhamentoPrimeiroDente;
			MapaEFI.ConfiguracoesIgnicao.AlinhamentoRoda = efi.ConfiguracoesIgnicao.AlinhamentoRoda;
			MapaEFI.ConfiguracoesIgnicao.BordaFaseComando = efi.ConfiguracoesIgnicao.BordaFaseComando;
			MapaEFI.ConfiguracoesIgnicao.DwellFinal = efi.ConfiguracoesIgnicao.DwellFinal;
			MapaEFI.ConfiguracoesIgnicao.DwellInicial  = efi.ConfiguracoesIgnicao.DwellInicial;
			MapaEFI.ConfiguracoesIgnicao.FaseComando  = efi.ConfiguracoesIgnicao.FaseComando;
			MapaEFI.ConfiguracoesIgnicao.JanelaDistribuidor = efi.ConfiguracoesIgnicao.JanelaDistribuidor;
			MapaEFI.ConfiguracoesIgnicao.NumeroCilindros  = efi.ConfiguracoesIgnicao.NumeroCilindros;
			MapaEFI.ConfiguracoesIgnicao.NumeroDentesFonica  = efi.ConfiguracoesIgnicao.NumeroDentesFonica;
			MapaEFI.ConfiguracoesIgnicao.NumeroFalhasFonica  = efi.ConfiguracoesIgnicao.NumeroFalhasFonica;
			MapaEFI.ConfiguracoesIgnicao.SaidaIgnicao = efi.ConfiguracoesIgnicao.SaidaIgnicao;
			MapaEFI.ConfiguracoesIgnicao.SensorRodaFonica  = efi.ConfiguracoesIgnicao.SensorRodaFonica;
			MapaEFI.ConfiguracoesIgnicao.SinalIgnicao = efi.ConfiguracoesIgnicao.SinalIgnicao;
			MapaEFI.ConfiguracoesIgnicao.TipoIgnicao = efi.ConfiguracoesIgnicao.TipoIgnicao;
			MapaEFI.ConfiguracoesIgnicao.TipoSaidaIgnicao = efi.ConfiguracoesIgnicao.TipoSaidaIgnicao;
			MapaEFI.ConfiguracoesIgnicao.SincronismoFase  = efi.ConfiguracoesIgnicao.SincronismoFase;
			MapaEFI.ConfiguracoesIgnicao.BordaSensorRotacao = efi.ConfiguracoesIgnicao.BordaSensorRotacao;
			MapaEFI.ConfiguracoesIgnicao.SensibilidadeSensorRotacao =
				efi.ConfiguracoesIgnicao.SensibilidadeSensorRotacao;
			MapaEFI.ConfiguracoesIgnicao.TipoMotor = efi.ConfiguracoesIgnicao.TipoMotor;

			// Each CopyMapa call receives the source table, the matching MapaEFI table and the
			// view-model currently showing it. The ignition correction maps are taken from
			// CorrecoesPontoItem.
			CopyMapa(efi.MapaPontoRPM, MapaEFI.MapaPontoRPM, CorrecoesPontoItem.Content.MapaPontoRPM);
			CopyMapa(efi.MapaPontoMAP, MapaEFI.MapaPontoMAP, CorrecoesPontoItem.Content.MapaPontoMAP);
			CopyMapa(efi.MapaPontoTPS, MapaEFI.MapaPontoTPS, CorrecoesPontoItem.Content.MapaPontoTPS);
			CopyMapa(efi.MapaPontoTemperaturaMotor, MapaEFI.MapaPontoTemperaturaMotor, CorrecoesPontoItem.Content.MapaPontoTemperaturaMotor);
			CopyMapa(efi.MapaPontoTemperaturaAr, MapaEFI.MapaPontoTemperaturaAr, CorrecoesPontoItem.Content.MapaPontoTemperaturaAr);
			// Only Ponto is copied from the total ignition quick adjustment.
			MapaEFI.AjusteRapidoIgnicaoTotal.Ponto = efi.AjusteRapidoIgnicaoTotal.Ponto;

			// Visibility is read once and reused for both ChangeTempoPwm calls. This keeps the
			// closing true call paired with the opening false call even if IsVisible changes
			// during the copy.
			bool isVisible = MapaPwmTpsItem.IsVisible;
			if (isVisible)
				ChangeTempoPwm(MapaPwmTpsItem.Content, false);

			// Verification on the PWM TPS view is turned off again right before the bank tables
			// are copied.
			MapaPwmTpsItem.Content.DisableMaxAndMinVerification();
			// Banks are matched by index up to MapaEFI's bank count. The source collection and
			// MapaInjecaoTPSCollectionItem.Content must each have at least that many entries; with
			// four banks, indices 0 to 3 are read from all three.
			for (i = 0; i < MapaEFI.MapaInjecaoTPSCollection.Count; i++)
			{
				CopyMapa(efi.MapaInjecaoTPSCollection[i], MapaEFI.MapaInjecaoTPSCollection[i], MapaInjecaoTPSCollectionItem.Content[i].Content);
			}
			if (isVisible)
				ChangeTempoPwm(MapaPwmTpsItem.Content, true);

			// Same visibility bracket and bank loop for the MAP banks, using the PWM MAP view.
			isVisible = MapaPwmMapItem.IsVisible;
			if (isVisible)
				ChangeTempoPwm(MapaPwmMapItem.Content, false);

			MapaPwmMapItem.Content.DisableMaxAndMinVerification();
			for (i = 0; i < MapaEFI.MapaInjecaoMAPCollection.Count; i++)
			{
				CopyMapa(efi.MapaInjecaoMAPCollection[i], MapaEFI.MapaInjecaoMAPCollection[i],
					MapaInjecaoMAPCollectionItem.Content[i].Content);
			}
			if (isVisible)
				ChangeTempoPwm(MapaPwmMapItem.Content, true);

			// Restore points are marked only after both bank collections are copied, so they
			// record the loaded values rather than the previous ones.
			MapaPwmTpsItem.Content.MarkRestorePoint();
			MapaPwmMapItem.Content.MarkRestorePoint();

			// The injection corrections follow. The TPS and MAP corrections sit one level deeper,
			// so their view-models are reached through .Content.
			CopyMapa(efi.MapaInjecaoTemperaturaMotor, MapaEFI.MapaInjecaoTemperaturaMotor, CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaMotor);
			CopyMapa(efi.MapaInjecaoTemperaturaAr, MapaEFI.MapaInjecaoTemperaturaAr, CorrecoesInjecaoItem.Content.MapaInjecaoTemperaturaAr);
			CopyMapa(efi.CorrecaoInjecaoRPM, MapaEFI.CorrecaoInjecaoRPM, CorrecoesInjecaoItem.Content.CorrecaoInjecaoRPM);
			CopyMapa(efi.CorrecaoInjecaoBateria, MapaEFI.CorrecaoInjecaoBateria, CorrecoesInjecaoItem.Content.CorrecaoInjecaoBateria);
			CopyMapa(efi.CorrecaoInjecaoTPS, MapaEFI.CorrecaoInjecaoTPS, CorrecoesInjecaoItem.Content.CorrecaoInjecaoTPS.Content);
			CopyMapa(efi.CorrecaoInjecaoMAP, MapaEFI.CorrecaoInjecaoMAP, CorrecoesInjecaoItem.Content.CorrecaoInjecaoMAP.Content);

			// Fan stages are matched by index up to MapaEFI's stage count, so the source must have
			// at least as many stages. Per stage only the two temperatures and the air
			// conditioning flag are copied.
			for (i = 0; i < MapaEFI.Eletroventilador.Estagios.Count; i++)
			{
				var source = efi.Eletroventilador.Estagios[i];
				var dest = MapaEFI.Eletroventilador.Estagios[i];
				dest.TemperaturaAtivacao.Graus  = source.TemperaturaAtivacao.Graus;
				dest.TemperaturaDesativacao.Graus  = source.TemperaturaDesativacao.Graus;
				dest.AcionamentoArCondicionado  = source.AcionamentoArCondicionado;
			}
			MapaEFI.Eletroventilador.Enriquecimento = efi.Eletroventilador.Enriquecimento;

			// Idle control settings are copied as scalars.
			MapaEFI.ControleMarchaLenta.ArCondicionadoAtivado = efi.ControleMarchaLenta.ArCondicionadoAtivado;
			MapaEFI.ControleMarchaLenta.AtuacaoPontoMaximo = efi.ControleMarchaLenta.AtuacaoPontoMaximo;
			MapaEFI.ControleMarchaLenta.Enriquecimento = efi.ControleMarchaLenta.Enriquecimento;
			MapaEFI.ControleMarchaLenta.IntervaloRetesteRotacao = efi.ControleMarchaLenta.IntervaloRetesteRotacao;
			MapaEFI.ControleMarchaLenta.RPMAtivacao  = efi.ControleMarchaLenta.RPMAtivacao;
			MapaEFI.ControleMarchaLenta.TemperaturaAtivacao = efi.ControleMarchaLenta.TemperaturaAtivacao;
			MapaEFI.ControleMarchaLenta.TempoAcionamentoPartida = efi.ControleMarchaLenta.TempoAcionamentoPartida;

			// Quick injection is copied by its own helper between the idle and quick adjustment
			// groups.
			CopyInjecaoRapida(efi, MapaEFI);

			MapaEFI.AjusteRapidoInjecao.BancaA  = efi.AjusteRapidoInjecao.BancaA;
			MapaEFI.AjusteRapidoInjecao.BancaB = efi.AjusteRapidoInjecao.BancaB;

			MapaEFI.CorteDesaceleracao.AtrasoCorteTPS  = efi.CorteDesaceleracao.AtrasoCorteTPS;
			MapaEFI.CorteDesaceleracao.RotacaoCorteTPS = efi.CorteDesaceleracao.RotacaoCorteTPS;

			// Alert thresholds and the shift light rotation are copied next.
			MapaEFI.CheckControl.AvisoExcessoPressao = efi.CheckControl.AvisoExcessoPressao;
			MapaEFI.CheckControl.AvisoExcessoRotacao = efi.CheckControl.AvisoExcessoRotacao;
			MapaEFI.CheckControl.AvisoInjetorAberto = efi.CheckControl.AvisoInjetorAberto;
			MapaEFI.CheckControl.AvisoTemperaturaMotor = efi.CheckControl.AvisoTemperaturaMotor;
			MapaEFI.CheckControl.DesligarMotorPressaoOleoMenor = efi.CheckControl.DesligarMotorPressaoOleoMenor;
			MapaEFI.CheckControl.RotacaoShiftLight  = efi.CheckControl.RotacaoShiftLight;

			// Rev limiter mode, cut rotation and pre-cut settings are copied next.
			MapaEFI.LimitadorRotacao.ModoLimitadorRotacao  = efi.LimitadorRotacao.ModoLimitadorRotacao;
			MapaEFI.LimitadorRotacao.RotacaoCorte = efi.LimitadorRotacao.RotacaoCorte;
			MapaEFI.LimitadorRotacao.PreCorteLimitadorRpm  = efi.LimitadorRotacao.PreCorteLimitadorRpm;
			MapaEFI.LimitadorRotacao.PreCorteLimitadorTempo  = efi.LimitadorRotacao.PreCorteLimitadorTempo;

			// The launch cut group also includes the stage 1 and post two-step fields assigned
			// right after.
			MapaEFI.CorteArrancada.AtivacaoCorrecoes  = efi.CorteArrancada.AtivacaoCorrecoes;
			MapaEFI.CorteArrancada.Enriquecimento  = efi.CorteArrancada.Enriquecimento;
			MapaEFI.CorteArrancada.IniciarDataLogger  = efi.CorteArrancada.IniciarDataLogger;
			MapaEFI.CorteArrancada.PontoIgnicao = efi.CorteArrancada.PontoIgnicao;
			MapaEFI.CorteArrancada.RotacaoCorte  = efi.CorteArrancada.RotacaoCorte;
			MapaEFI.CorteArrancada.RotacaoFinalControle = efi.CorteArrancada.RotacaoFinalControle;
			MapaEFI.CorteArrancada.RotacaoInicioControle = efi.CorteArrancada.RotacaoInicioControle;
			MapaEFI.CorteArrancada.RPMIniciarDataLogger  = efi.CorteArrancada.RPMIniciarDataLogger;
			MapaEFI.CorteArrancada.TempoFinal = efi.CorteArrancada.TempoFinal;
			MapaEFI.CorteArrancada.TempoInicial  = efi.CorteArrancada.TempoInicial;
			MapaEFI.CorteArrancada.TPS = efi.CorteArrancada.TPS;

			MapaEFI.CorteArrancada.RotacaoFinalEstagio1 = efi.CorteArrancada.RotacaoFinalEstagio1;
			MapaEFI.CorteArrancada.TempoFinalEstagio1  = efi.CorteArrancada.TempoFinalEstagio1;
			MapaEFI.CorteArrancada.DesligarMotorAposTwoStep = efi.CorteArrancada.DesligarMotorAposTwoStep;
			MapaEFI.CorteArrancada.PosTwoStepCorrecaoInjecao = efi.CorteArrancada.PosTwoStepCorrecaoInjecao;
			MapaEFI.CorteArrancada.PosTwoStepTempo  = efi.CorteArrancada.PosTwoStepTempo;
			MapaEFI.AntiLag.Ativo = efi.AntiLag.Ativo;
			MapaEFI.AntiLag.PontoIgnicao = efi.AntiLag.PontoIgnicao;
			MapaEFI.AntiLag.PressaoMinima = efi.AntiLag.PressaoMinima;
			MapaEFI.AntiLag.RotacaoMinima = efi.AntiLag.RotacaoMinima;
			MapaEFI.AntiLag.TempoInjecao = efi.AntiLag.TempoInjecao;
			MapaEFI.AntiLag.TempoMaximoAtivacao = efi.AntiLag.TempoMaximoAtivacao;
			MapaEFI.AntiLag.AntiLagTpsAtivacao  = efi.AntiLag.AntiLagTpsAtivacao;
			MapaEFI.Nitro.AtrasoPonto  = efi.Nitro.AtrasoPonto;
			MapaEFI.Nitro.Enriquecimento  = efi.Nitro.Enriquecimento;
			MapaEFI.Booster.Modo  = efi.Booster.Modo;
			MapaEFI.Booster.Acionamento  = efi.Booster.Acionamento;
			// Booster stages are bounded by MapaEFI's count like the fan stages; each stage copies
			// pressure, RPM and time.
			for (i = 0; i < MapaEFI.Booster.Estagios.Count; i++)
			{
				var source = efi.Booster.Estagios[i];
				var dest = MapaEFI.Booster.Estagios[i];
				dest.Pressao  = source.Pressao;
				dest.RPM  = source.RPM;
				dest.Tempo  = source.Tempo;
			}
			MapaEFI.ComandoVariavel.AtivarTPSEm = efi.ComandoVariavel.AtivarTPSEm;
			MapaEFI.ComandoVariavel.Rotacao  = efi.ComandoVariavel.Rotacao;
			MapaEFI.ComandoVariavel.Frequencia  = efi.ComandoVariavel.Frequencia;
			MapaEFI.ControleTracaoPonto.AtrasoPonto  = efi.ControleTracaoPonto.AtrasoPonto;
			MapaEFI.ControleTracaoPonto.MaximoDestracionamento  = efi.ControleTracaoPonto.MaximoDestracionamento;
			MapaEFI.ControleTracaoPonto.Modo  = efi.ControleTracaoPonto.Modo;
			MapaEFI.ControleTracaoPonto.VelocidadeMinimaPonto = efi.ControleTracaoPonto.VelocidadeMinimaPonto;
			MapaEFI.ControleTracaoPonto.Rotacao  = efi.ControleTracaoPonto.Rotacao;
			MapaEFI.ControleTracaoPonto.TempoTroca = efi.ControleTracaoPonto.TempoTroca;
			// Traction control stages follow the same index rule, copying only Correcao and Tempo.
			for (i = 0; i < MapaEFI.ControleTracaoPonto.Estagios.Count; i++)
			{
				var source = efi.ControleTracaoPonto.Estagios[i];
				var dest = MapaEFI.ControleTracaoPonto.Estagios[i];
				dest.Correcao  = source.Correcao;
				dest.Tempo  = source.Tempo;
			}
			MapaEFI.CorteAquecimento.AtivacaoCorrecoes  = efi.CorteAquecimento.AtivacaoCorrecoes;
			MapaEFI.CorteAquecimento.Enriquecimento = efi.CorteAquecimento.Enriquecimento;
			MapaEFI.CorteAquecimento.PontoIgnicao = efi.CorteAquecimento.PontoIgnicao;
			MapaEFI.CorteAquecimento.RotacaoCorte  = efi.CorteAquecimento.RotacaoCorte;
			MapaEFI.CorteAquecimento.TPS = efi.CorteAquecimento.TPS;

			// The after-start injection correction is copied by its own helper.
			CopyCorrecaoInjecaoAposPartida(efi, MapaEFI);

			MapaEFI.SensorSonda.Choice  = efi.SensorSonda.Choice;
			MapaEFI.SensorTemperaturaMotor.Choice = efi.SensorTemperaturaMotor.Choice;
			MapaEFI.SensorTemperaturaAr.Choice = efi.SensorTemperaturaAr.Choice;
			MapaEFI.SensorExterno1.Choice = efi.SensorExterno1.Choice;
			MapaEFI.SensorExterno1.Ajuste  = efi.SensorExterno1.Ajuste;
			// Maximum pressure is applied through SetPressaoMaxima instead of a plain assignment.
			// On each external sensor it is applied before MaximoPressaoMaxima.
			MapaEFI.SensorExterno1.SetPressaoMaxima(efi.SensorExterno1.PressaoMaxima);
			MapaEFI.SensorExterno1.MaximoPressaoMaxima  = efi.SensorExterno1.MaximoPressaoMaxima;
			MapaEFI.SensorExterno2.Choice = efi.SensorExterno2.Choice;
			MapaEFI.SensorExterno2.Ajuste  = efi.SensorExterno2.Ajuste;
			MapaEFI.SensorExterno2.SetPressaoMaxima(efi.SensorExterno2.PressaoMaxima);
			MapaEFI.SensorExterno2.MaximoPressaoMaxima  = efi.SensorExterno2.MaximoPressaoMaxima;
			MapaEFI.SensorExterno3.Choice = efi.SensorExterno3.Choice;
			MapaEFI.SensorExterno3.Ajuste  = efi.SensorExterno3.Ajuste;
			MapaEFI.SensorExterno3.SetPressaoMaxima(efi.SensorExterno3.PressaoMaxima);
			MapaEFI.SensorExterno3.MaximoPressaoMaxima  = efi.SensorExterno3.MaximoPressaoMaxima;
			// The lambda probe correction is copied by its own helper, after the probe sensor
			// choice above.
			CopyCorrecaoSonda(efi, MapaEFI);

			MapaEFI.InjecaoPartida.PartidaFrio  = efi.InjecaoPartida.PartidaFrio;
			MapaEFI.InjecaoPartida.PartidaQuente  = efi.InjecaoPartida.PartidaQuente;
			MapaEFI.InjecaoPartida.TemperaturaQuente  = efi.InjecaoPartida.TemperaturaQuente;
			MapaEFI.PainelCan.TipoPainelCan  = efi.PainelCan.TipoPainelCan;

			MapaEFI.Nome = efi.Nome;
			MapaEFI.Extra = efi.Extra;
			// MapaDefasagem uses the two-argument CopyMapa overload, with no view-model passed.
			CopyMapa(efi.MapaDefasagem, MapaEFI.MapaDefasagem);

			_isCopyingMapaEfi = false;
			// This handler is also registered on the injection configuration's observer in
			// OnMapaEfiChanged. Here it is called directly, once, after the flag is cleared.
			OnModoInjecaoChanged(MapaEFI.ConfiguracoesInjecao);
		}
	}
}
