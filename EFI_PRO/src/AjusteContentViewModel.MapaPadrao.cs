/*
 * Builds a complete default tuning map in memory. NovoMapa uses it when no "def.map" base file
 * exists. CreateDefaultMapa first defines the shared axes: 99 RPM rows, 11 TPS steps, 26 pressure
 * loads, 11 temperatures and 8 battery points. It then fills every table through the generic
 * helpers at the end and gives each scalar module fixed values. The helpers key cells as [row,
 * load]. CriarMapaLinhasRepetidas copies one value list into every row. Both CriarMapaSimplificado
 * overloads fill a single row keyed by a default-constructed row value. Value lists are matched to
 * loads by position.
 */
using EFI_PRO.Model;
using DeviceEFI = EFI_PRO.Services.DeviceEFI;
using EFI_PRO.Settings;
using EFI_PRO.Services.Helpers;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using Almeto.Mvvm;
using Microsoft.Practices.Prism.ViewModel;
using Semver;
using System;
using System.Linq;

namespace EFI_PRO
{
    partial class AjusteContentViewModel : NotificationObject
    {
        /// <summary>
        /// Returns a new EFI on each call. Pressure and temperature breakpoints come from
        /// EFISettings.Default.GetPressure and GetTemperature, so whatever those methods return at
        /// call time becomes the axis keys and threshold values stored in the map.
        /// </summary>
        private EFI CreateDefaultMapa()
        {
        EFI EMap = new EFI(EFISettings.Default.DefaultMapaName);

            // Configurações do mapa
            EMap.VersaoModulo = SemVersion.Parse("2.17.0", SemVersionStyles.Strict);
            // The version is parsed with the Strict style, so the literal must be a plain
            // major.minor.patch string or parsing throws while the default map is built.
            EMap.Device = DeviceEFI.AlmetoDevice.EfiProV2;

            // Linhas
            RPM[] linhaRpm = Enumerable.Range(0, 99).Select(n => (ushort)(n * 200 + 400)).Select(n => new RPM(n)).ToArray();
            // The RPM axis above maps n = 0..98 through n*200+400, giving 400, 600 … 20000 (99
            // rows). This TPS axis maps 0..10 to 0, 10 … 100, so every TPS value list below needs
            // 11 entries.
            TPS[] linhaTps = Enumerable.Range(0, 11).Select(n => n * 10).Select(n => new TPS(n)).ToArray();

            // Cargas
            MAP[] cargaMap = ToArray(n => new MAP(n),
                EFISettings.Default.GetPressure(-1, 1),
                EFISettings.Default.GetPressure(-0.9m, 1),
                EFISettings.Default.GetPressure(-0.8m, 1),
                EFISettings.Default.GetPressure(-0.7m, 1),
                EFISettings.Default.GetPressure(-0.6m, 1),
                EFISettings.Default.GetPressure(-0.5m, 1),
                EFISettings.Default.GetPressure(-0.4m, 1),
                EFISettings.Default.GetPressure(-0.3m, 1),
                EFISettings.Default.GetPressure(-0.2m, 1),
                EFISettings.Default.GetPressure(-0.1m, 1),
                EFISettings.Default.GetPressure(0m, 1),
                EFISettings.Default.GetPressure(0.2m, 1),
                EFISettings.Default.GetPressure(0.4m, 1),
                EFISettings.Default.GetPressure(0.6m, 1),
                EFISettings.Default.GetPressure(0.8m, 1),
                EFISettings.Default.GetPressure(1m, 1),
                EFISettings.Default.GetPressure(1.2m, 1),
                EFISettings.Default.GetPressure(1.4m, 1),
                EFISettings.Default.GetPressure(1.6m, 1),
                EFISettings.Default.GetPressure(1.8m, 1),
                EFISettings.Default.GetPressure(2m, 1),
                EFISettings.Default.GetPressure(2.5m, 1),
                EFISettings.Default.GetPressure(3m, 1),
                EFISettings.Default.GetPressure(4m, 1),
                EFISettings.Default.GetPressure(5m, 1),
                EFISettings.Default.GetPressure(6m, 1)
            );
            // Eleven temperature breakpoints from -20 to 180, each converted by settings. Every
            // temperature table below passes 11 values in the same order; for example, engine
            // ignition goes from 16 at -20 down to -4 at 180. The 26 pressure loads above run from
            // -1 to 0 in steps of 0.1, then 0.2 steps to 2, then 2.5, 3, 4, 5 and 6.
            Temperatura[] cargaTemperatura = ToArray(n => new Temperatura(n), EFISettings.Default.GetTemperature(-20), EFISettings.Default.GetTemperature(0), EFISettings.Default.GetTemperature(20), EFISettings.Default.GetTemperature(40), EFISettings.Default.GetTemperature(60), EFISettings.Default.GetTemperature(70), EFISettings.Default.GetTemperature(80), EFISettings.Default.GetTemperature(90), EFISettings.Default.GetTemperature(100), EFISettings.Default.GetTemperature(130), EFISettings.Default.GetTemperature(180));
            // Battery breakpoints are the raw integers 8 to 15 with no settings conversion. The
            // battery correction list has 8 matching values: 0.5 at 8, falling to 0 at 14 and 15.
            Bateria[] cargaBateria = ToArray(n => new Bateria(n), 8, 9, 10, 11, 12, 13, 14, 15);

            // Ajuste de ponto (Temperatura Motor)
            EMap.MapaPontoTemperaturaMotor = CriarMapaSimplificado<OperablePontoIgnicao, Temperatura, RPM, decimal>(cargaTemperatura, n => new OperablePontoIgnicao(n), 16, 12, 8, 6, 3, 1, 0, 0, -1, -2, -4);

            // Ajuste de ponto (Temperatura Ar)
            EMap.MapaPontoTemperaturaAr = CriarMapaSimplificado<OperablePontoIgnicao, Temperatura, RPM, decimal>(cargaTemperatura, n => new OperablePontoIgnicao(n), 3, 1.5m, 0.5m, 0, 0, 0, 0, 0, 0, -2, -4);

            // Ajuste de tempo de injeção (TPS)
            EMap.MapaInjecaoTPSCollection.Add(CriarMapaLinhasRepetidas<AlternableTempoInjecao, TPS, RPM, decimal>(linhaRpm, linhaTps, n => new AlternableTempoInjecao(n), 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m));
            // The factory returns a TempoInjecaoPwm for a slot typed AlternableTempoInjecao, so
            // this table holds a different cell type than the first one under the same element
            // type. Each of the 99 rows receives the same 11 values, giving 99 × 11 = 1089
            // separately constructed cells.
            EMap.MapaInjecaoTPSCollection.Add(CriarMapaLinhasRepetidas<AlternableTempoInjecao, TPS, RPM, decimal>(linhaRpm, linhaTps, n => new TempoInjecaoPwm(n, false), 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m, 2.54m));
            // Take(1) keeps only the 400 rpm row. The values come from Repeat sized to
            // linhaTps.Length, so the list always matches the TPS axis even if that axis changes.
            EMap.MapaInjecaoTPSCollection.Add(CriarMapaLinhasRepetidas<AlternableTempoInjecao, TPS, RPM, decimal>(linhaRpm.Take(1).ToArray(), linhaTps, n => new AlternableTempoInjecao(n), Enumerable.Repeat(2.54m, linhaTps.Length).ToArray()));

            // Ajuste de tempo de injeção (MAP)
            EMap.MapaInjecaoMAPCollection.Add(CriarMapaLinhasRepetidas<AlternableTempoInjecao, MAP, RPM, decimal>(linhaRpm, cargaMap, n => new AlternableTempoInjecao(n), 0.97m, 0.73m, 0.73m, 0.81m, 0.93m, 1.01m, 1.39m, 1.95m, 2.40m, 3.12m, 3.74m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m, 4.40m));
            // The two MAP tables share the 26-load axis. In this PWM table the last 15 columns
            // (loads 0.2 to 6) rise by 0.05 each, from 2.90 to 3.60. The table above instead holds
            // 4.40 from load 0.2 upward.
            EMap.MapaInjecaoMAPCollection.Add(CriarMapaLinhasRepetidas<AlternableTempoInjecao, MAP, RPM, decimal>(linhaRpm, cargaMap, n => new TempoInjecaoPwm(n, false), 0.86m, 0.73m, 0.73m, 0.81m, 0.86m, 0.93m, 1.37m, 1.76m, 2.02m, 2.36m, 2.70m, 2.90m, 2.95m, 3.00m, 3.05m, 3.10m, 3.15m, 3.20m, 3.25m, 3.30m, 3.35m, 3.40m, 3.45m, 3.50m, 3.55m, 3.60m));
            // Single 400 rpm row of zeros, sized from cargaMap.Length so it matches the 26 loads.
            EMap.MapaInjecaoMAPCollection.Add(CriarMapaLinhasRepetidas<AlternableTempoInjecao, MAP, RPM, decimal>(linhaRpm.Take(1).ToArray(), cargaMap, n => new AlternableTempoInjecao(n), Enumerable.Repeat(0m, cargaMap.Length).ToArray()));

            // Ponto RPM
            EMap.MapaPontoRPM = CriarMapaSimplificado<OperablePontoIgnicao, RPM, RPM, decimal>(linhaRpm, n => new OperablePontoIgnicao(n), 18);

            // Ponto MAP
            EMap.MapaPontoMAP = CriarMapaSimplificado<OperablePontoIgnicao, MAP, RPM, decimal>(cargaMap, n => new OperablePontoIgnicao(n), 0, 0, 3, 6, 8, 8, 6, 4, 2, 1, 0, -1, -2, -4, -5, -6, -6.5m, -7, -7.5m, -8, -9, -12, -14, -18, -20, -20);

            // Ponto TPS
            EMap.MapaPontoTPS = CriarMapaSimplificado<OperablePontoIgnicao, TPS, RPM, decimal>(linhaTps, n => new OperablePontoIgnicao(n), 0m);

            // Defasagem
            EMap.MapaDefasagem = CriarMapaSimplificado<OperablePontoIgnicao, RPM, RPM, decimal>(Enumerable.Range(0, 10).Select(n => new RPM((ushort)(n * EFIProtocol.DivisorSondaMapa + EFIProtocol.DivisorSondaMapa))).ToArray(), n => new OperablePontoIgnicao(n), 0m);

            // Correções Temperatura motor
            EMap.MapaInjecaoTemperaturaMotor = CriarMapaSimplificado<OperableCorrecao, Temperatura, RPM, sbyte>(cargaTemperatura, n => new OperableCorrecao(n), 40, 40, 32, 16, 8, 4, 1, 0, -1, -2, 8);

            // Correções Temperatura ar
            EMap.MapaInjecaoTemperaturaAr = CriarMapaSimplificado<OperableCorrecao, Temperatura, RPM, sbyte>(cargaTemperatura, n => new OperableCorrecao(n), 10, 8, 5, 2, -1, -2, -3, -4, -5, 0, 0);

            // Correção RPM
            EMap.CorrecaoInjecaoRPM = CriarMapaSimplificado<OperableCorrecao, RPM, RPM, sbyte>(linhaRpm, n => new OperableCorrecao(n), 0);

            // Correção Bateria
            EMap.CorrecaoInjecaoBateria = CriarMapaSimplificado<OperableCorrecaoBateria, Bateria, RPM, decimal>(cargaBateria, n => new OperableCorrecaoBateria(n), 0.5m, 0.4m, 0.3m, 0.2m, 0.1m, 0.05m, 0, 0);

            // Correção TPS
            EMap.CorrecaoInjecaoTPS = CriarMapaSimplificado<OperableCorrecao, TPS, RPM, sbyte>(linhaTps, n => new OperableCorrecao(n), 0);

            // Correção MAP
            EMap.CorrecaoInjecaoMAP = CriarMapaSimplificado<OperableCorrecao, MAP, RPM, sbyte>(cargaMap, n => new OperableCorrecao(n), 0);

            // Eletroventilador
            EstagioEletroventilador estagioEletro1 = new EstagioEletroventilador(new Temperatura(EFISettings.Default.GetTemperature(86)) { ValueUnit = EFISettings.Default.TemperatureUnit },
                                                                                 new Temperatura(EFISettings.Default.GetTemperature(84)) { ValueUnit = EFISettings.Default.TemperatureUnit });
            // Each fan stage pairs a higher and a lower temperature 2 degrees apart (86/84 and
            // 92/90). Each value passes through GetTemperature and is then tagged with the
            // configured TemperatureUnit.
            EstagioEletroventilador estagioEletro2 = new EstagioEletroventilador(new Temperatura(EFISettings.Default.GetTemperature(92)) { ValueUnit = EFISettings.Default.TemperatureUnit },
                                                                                 new Temperatura(EFISettings.Default.GetTemperature(90)) { ValueUnit = EFISettings.Default.TemperatureUnit });
            EMap.Eletroventilador = new Eletroventilador();
            // Stages are added in ascending temperature order, so index 0 is the 86/84 stage and
            // index 1 is the 92/90 stage.
            EMap.Eletroventilador.Estagios.Add(estagioEletro1);
            EMap.Eletroventilador.Estagios.Add(estagioEletro2);
            EMap.Eletroventilador.Enriquecimento = 100;

            // Marcha lenta
            EMap.ControleMarchaLenta = new MarchaLenta(3, EFISettings.Default.GetTemperature(60), 980, 1, 2, 10, true);

            // Injeção rápida
            EMap.InjecaoRapida = new InjecaoRapida(2.4m, 60, 6000, 0xC8);

            // Configurações injeção
            EMap.ConfiguracoesInjecao = new ConfiguracoesInjecao(7500, EFISettings.Default.GetPressure(2, 0), 0.6m, TipoInjecaoMotor.Rotacional, TipoMarchaLenta.Conceptual, TipoInjecaoRapida.Conceptual, TipoBancoInjetores.UmPorCilindro, ModoInjecao.SeqTotal, TipoMapa.RPM_MAP, SaidaBanca3.ECU);

            // Configurações ignição
            EMap.ConfiguracoesIgnicao = new ConfiguracoesIgnicao(TipoIgnicao.Rotacional,
                                                                 60,
                                                                 2,
                                                                 15,
                                                                 0.0m,
                                                                 12.0m,
                                                                 65,
                                                                 4,
                                                                 3.6m,
                                                                 3.3m,
                                                                 SensorRodaFonica.Indutivo12Com1,
                                                                 FaseComando.Nenhum,
                                                                 Borda.Subida,
                                                                 BordaFaseComando.Subida,
                                                                 TipoSaidaIgnicao.Indutivo,
                                                                 SinalIgnicao.Direto,
                                                                 SaidaIgnicao.ECU,
                                                                 SincronismoFase.Sim);

            // Corte desaceleração
            EMap.CorteDesaceleracao = new CorteDesaceleracao(1800, 1.5m);

            // Check control
            EMap.CheckControl = new CheckControl();

            // Limitador de rotação
            EMap.LimitadorRotacao = new LimitadorRotacao(ModoLimitadorRotacao.HardCut, 6800);
            // The constructor takes only the mode and the 6800 limit, so the pre-cut RPM and time
            // are assigned afterwards as properties.
            EMap.LimitadorRotacao.PreCorteLimitadorRpm = 400;
            EMap.LimitadorRotacao.PreCorteLimitadorTempo = 100;

            // Corte arrancada
            EMap.CorteArrancada = new CorteArrancada(3500, -21, 0, 0, 3500, 0.1m, 6000, 0.3m, 7000, 1m, false, 3100, 0);

            // Anti-lag
            EMap.AntiLag = new AntiLag(ativo: false, pressaoMinima: EFISettings.Default.GetPressure(0m, decimalPlaces: 0), rotacaoMinima: 5000, tempoMaximoAtivacao: 0m, pontoIgnicao: 0m, tempoInjecao: 0m, antiLagTps: 0);

            // Nitro
            EMap.Nitro = new Nitro(0, 0);

            // Booster
            EMap.Booster = new Booster();
            // Three boost stages in ascending pressure (1, 1.5, 2), each converted with 0 decimal
            // places. The second argument rises 3, 5, 9 and the third is 4000 in every stage.
            EMap.Booster.Estagios.Add(new EstagioBooster(EFISettings.Default.GetPressure(1m, decimalPlaces: 0), 3m, 4000));
            EMap.Booster.Estagios.Add(new EstagioBooster(EFISettings.Default.GetPressure(1.5m, decimalPlaces: 0), 5m, 4000));
            EMap.Booster.Estagios.Add(new EstagioBooster(EFISettings.Default.GetPressure(2m, decimalPlaces: 0), 9m, 4000));

            // Comando variável
            EMap.ComandoVariavel = new ComandoVariavel(rpm: 1000, tps: 0);

            // Controle de tração ponto a ponto
            EMap.ControleTracaoPonto = new ControleTracaoPonto(
                modo: ModoControleTracaoPonto.Tempo,
                velocidadeControle: EFISettings.Default.GetSpeed(40),
                violacoesMaximasPorReferencia: 0,
                histerese: EFISettings.Default.GetSpeed(0),
                estagios: ToArray(new EstagioControleTracaoPonto(0, 0m), new EstagioControleTracaoPonto(0, 0m), new EstagioControleTracaoPonto(0, 0m), new EstagioControleTracaoPonto(0, 0m), new EstagioControleTracaoPonto(0, 0m)),
                tempoReverter: 500);

            // Corte aquecimento
            EMap.CorteAquecimento = new CorteAquecimento(990, 0m, 0, 0, 0);

            // Correção injeção após partida
            EMap.CorrecaoInjecaoAposPartida = new CorrecaoInjecaoAposPartida(0, 0);

            // Sensor de sonda
            EMap.SensorSonda = new SensorSonda(SensorSondaChoice.Desligado);

            // Sensor de temperatura
            EMap.SensorTemperaturaMotor = new SensorTemperatura(SensorTemperaturaChoice.Conectado);
            EMap.SensorTemperaturaAr = new SensorTemperatura(SensorTemperaturaChoice.Conectado);

            // Sensor externo 1
            EMap.SensorExterno1 = new SensorExterno1(0);
            // For each external sensor, Choice is assigned after construction with its own enum
            // type: sensor 1 becomes Desconectado, while sensors 2 and 3 become Desativado. The
            // constructor arguments 0, 1 and 2 differ per sensor.
            EMap.SensorExterno1.Choice = SensorExterno1Choice.Desconectado;
            // Sensor externo 2
            EMap.SensorExterno2 = new SensorExterno2(1);
            EMap.SensorExterno2.Choice = SensorExterno2Choice.Desativado;
            // Sensor externo 3
            EMap.SensorExterno3 = new SensorExterno3(2);
            EMap.SensorExterno3.Choice = SensorExterno3Choice.Desativado;

            // Ajuste rapido ignição total
            EMap.AjusteRapidoIgnicaoTotal = new PontoIgnicao(0);

            //Ajuste rapido injeção
            EMap.AjusteRapidoInjecao = new AjusteRapidoInjecao();

            //Correção Sonda
            EMap.CorrecaoSonda = new CorrecaoSonda()
            {
                Correcao1 = 0.86M,
                Correcao2 = 0.8M,
                Correcao3 = 0.84M,
                Correcao4 = 0.88M,
                CorrecaoMaxima = 15
            };

            //Injeção Partida
            EMap.InjecaoPartida = new InjecaoPartida()
            {
                PartidaFrio = 14M,
                PartidaQuente = 2.4M,
                TemperaturaQuente = EFISettings.Default.GetTemperature(80)
            };

            //Painel CAN
            EMap.PainelCan = new Model.PainelCan(TipoPainelCan.Racepak);
            return EMap;
        }
        /// <summary>
        /// Returns the params array itself. For inline arguments that is the array the compiler
        /// builds at the call site; if a caller passes an existing array, that same instance comes
        /// back. Here it lets the five traction-control stages be written inline.
        /// </summary>
        T[] ToArray<T>(params T[] elements) => elements;
        /// <summary>
        /// Projects eagerly with Select(...).ToArray(), so func runs once per element, in argument
        /// order, before the method returns. For example, ToArray(n =&gt; new Bateria(n), 8 … 15)
        /// yields 8 Bateria objects.
        /// </summary>
        TResult[] ToArray<TSource, TResult>(Func<TSource, TResult> func, params TSource[] elements) => elements.Select(func).ToArray();
        /// <summary>
        /// Builds a full rows × loads table whose rows are identical: row i, load j gets
        /// factory(valores[j]). TSource is converted by factory, which lets one decimal list
        /// produce AlternableTempoInjecao or TempoInjecaoPwm cells.
        /// </summary>
        IMapa<TData, TCarga, TLinha> CriarMapaLinhasRepetidas<TData, TCarga, TLinha, TSource>(TLinha[] linhas, TCarga[] cargas, Func<TSource, TData> factory, params TSource[] valores)
        {
            // The concrete Mapa is filled through its [row, load] indexer and returned as IMapa.
            Mapa<TData, TCarga, TLinha> mapa = new Mapa<TData, TCarga, TLinha>();
            int lLinhas = linhas.Length;
            int lCargas = cargas.Length;
            // valores is indexed by load position only. Fewer values than loads throws
            // IndexOutOfRangeException; extra values are ignored. With 99 RPM rows and 26 MAP
            // loads, factory is called 2574 times, so no two cells share an object when the
            // factory uses new.
            for (int i = 0; i < lLinhas; i++)
                for (int j = 0; j < lCargas; j++)
                    mapa[linhas[i], cargas[j]] = factory(valores[j]);
            return mapa;
        }
        /// <summary>
        /// Fills one row with one value per load, matched by position, e.g. 11 temperatures with 11
        /// offsets. The same length rule as CriarMapaLinhasRepetidas applies: too few values
        /// throws, extras are ignored.
        /// </summary>
        IMapa<TData, TCarga, TLinha> CriarMapaSimplificado<TData, TCarga, TLinha, TSource>(TCarga[] cargas, Func<TSource, TData> factory, params TSource[] valores) where TLinha: new()
        {
            Mapa<TData, TCarga, TLinha> mapa = new Mapa<TData, TCarga, TLinha>();
            int lCargas = cargas.Length;
            // Every cell shares this single row key, a default-constructed TLinha (RPM in every
            // call above), so all cells of these tables sit under that one key.
            TLinha padrao = new TLinha();
            for (int i = 0; i < lCargas; i++)
                mapa[padrao, cargas[i]] = factory(valores[i]);
            return mapa;
        }
        /// <summary>
        /// When exactly one value argument is passed, C# overload resolution prefers this
        /// normal-form overload over the params one, so calls such as the RPM ignition table with
        /// 18 land here. The result is the same either way for a single load count.
        /// </summary>
        IMapa<TData, TCarga, TLinha> CriarMapaSimplificado<TData, TCarga, TLinha, TSource>(TCarga[] cargas, Func<TSource, TData> factory, TSource valor) where TLinha : new()
        {
            Mapa<TData, TCarga, TLinha> mapa = new Mapa<TData, TCarga, TLinha>();
            int lCargas = cargas.Length;
            TLinha padrao = new TLinha();
            for (int i = 0; i < lCargas; i++)
                mapa[padrao, cargas[i]] = factory(valor);
            return mapa;
        }
        public AsyncDelegateWithParameterCommand<string, int, EFI> AbrirMapaCommand { get; private set; }
    }

}
