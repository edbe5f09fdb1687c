/*
 * Exercises the injection-map view model over a 3×2 map whose rows are rotations and whose columns
 * are TPS loads. The tests cover how its rows, columns and cells mirror the map and how a cell
 * edit writes back to the model and raises MatrixCellChanged. They also cover how the maximum
 * rotation and a rotation limiter trim rows, how limit checks refuse or accept values, how PWM
 * conversion round-trips, and how commands act only on selected, changeable cells. Each map test
 * builds a fresh map through MapaInjecao, while the static Rotacoes and Cargas arrays are shared
 * as map keys and as expected headers. A last test covers the RPM scale view model.
 */
using System.Collections.Generic;
using System.Linq;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using EFI_PRO.Mapa;
using EFI_PRO.Model;
using Estruturas;
using Xunit;

namespace Tests
{
    public class MapaTests
    {
        /// <summary>
        /// The same instances index the map and are compared against the view model's headers, so
        /// keys and expectations cannot drift apart.
        /// </summary>
        private static readonly RPM[] Rotacoes = { new RPM(1000), new RPM(2000), new RPM(3000) };
        private static readonly TPS[] Cargas = { new TPS(0), new TPS(50) };

        // Tempo de injeção = linha + coluna / 10: 1.0, 1.1, 2.0, 2.1, 3.0, 3.1.
        private static Mapa<AlternableTempoInjecao, TPS, RPM> MapaInjecao()
        {
            var mapa = new Mapa<AlternableTempoInjecao, TPS, RPM>();
            // c / 10m divides in decimal, so column 1 adds 0.1 instead of the integer result 0; l
            // = 2, c = 1 gives 3.1.
            for (int l = 0; l < Rotacoes.Length; l++)
                for (int c = 0; c < Cargas.Length; c++)
                    mapa[Rotacoes[l], Cargas[c]] = new TempoInjecaoPwm(l + 1 + c / 10m, false);
            return mapa;
        }

        /// <summary>
        /// Only the maximum rotation varies between tests; 2 and 0.6 are fixed, and every enum
        /// setting takes its default.
        /// </summary>
        private static ConfiguracoesInjecao Configuracoes(ushort rotacaoMaxima)
        {
            return new ConfiguracoesInjecao(rotacaoMaxima, 2m, 0.6m, default(TipoInjecaoMotor), default(TipoMarchaLenta),
                default(TipoInjecaoRapida), default(TipoBancoInjetores), default(ModoInjecao), default(TipoMapa), default(SaidaBanca3));
        }

        [Fact]
        public void The_view_model_has_the_maps_rows_and_columns_and_its_cells_hold_the_maps_values()
        {
            var mapa = MapaInjecao();
            var vm = new MapaInjecaoTpsViewModel(mapa, false);

            // Row headers are reached through Linha.ModelObject, while column headers expose
            // ModelObject directly.
            Assert.Equal(Rotacoes, vm.Linhas.Select(n => n.Linha.ModelObject));
            Assert.Equal(Cargas, vm.Colunas.Select(n => n.ModelObject));
            // Assert.Same requires the cell to wrap the very object stored in the map, which is
            // why edits through cells show up in the map.
            Assert.Same(mapa[Rotacoes[2], Cargas[1]], vm.Linhas[2][vm.Colunas[1]].ModelObject);
            Assert.False(vm.IsSimplificadoLinhas);
        }

        [Fact]
        public void An_edit_of_a_cell_changes_the_model_and_raises_MatrixCellChanged()
        {
            var mapa = MapaInjecao();
            var vm = new MapaInjecaoTpsViewModel(mapa, false);
            var eventos = new List<MatrixCellChangedEventArgs>();
            ((IMatrix)vm).MatrixCellChanged += (s, e) => eventos.Add(e);
            var celula = vm.Linhas[1][vm.Colunas[0]];
            var propriedades = new List<string>();
            celula.ModelObject.PropertyChanged += (s, e) => propriedades.Add(e.PropertyName);

            // The cell at row 1, column 0 holds 2.0. The test expects the map entry to become 5,
            // exactly one MatrixCellChanged event, and a "Value" PropertyChanged raised by the
            // model object.
            celula.Value = 5m;

            Assert.Equal(5m, mapa[Rotacoes[1], Cargas[0]].Tempo);
            var evento = Assert.Single(eventos);
            Assert.Same(vm.Linhas[1], evento.Row);
            Assert.Same(vm.Colunas[0], evento.Column);
            Assert.Same(celula, ((IMatrix)vm)[evento.Row, evento.Column]);
            Assert.Contains("Value", propriedades);
        }

        [Fact]
        public void The_maximum_rotation_hides_the_rows_above_it_and_follows_its_changes()
        {
            var vm = new MapaInjecaoTpsViewModel(MapaInjecao(), false);
            var configuracoes = Configuracoes(2000);

            // With a maximum of 2000 the 3000 row goes away but the 2000 row stays, so a row equal
            // to the maximum is kept.
            vm.SetConfiguracoesInjecao(configuracoes);
            Assert.Equal(new ushort[] { 1000, 2000 }, vm.Linhas.Select(n => n.Linha.ModelObject.Rotacoes));

            // No further call to SetConfiguracoesInjecao is made, so the view model has to follow
            // changes to the configuration object it was given.
            configuracoes.RotacaoMaxima = 1500;
            Assert.Equal(new ushort[] { 1000 }, vm.Linhas.Select(n => n.Linha.ModelObject.Rotacoes));

            var limitador = new LimitadorRotacao(ModoLimitadorRotacao.HardCut, 1000);
            configuracoes.RotacaoMaxima = 3000;
            // The maximum is back at 3000, but a hard-cut limiter at 1000 still leaves a single
            // row, so the limiter narrows the rows on its own.
            vm.SetLimitadorRotacao(limitador);
            Assert.Single(vm.Linhas);
        }

        [Fact]
        public void A_value_outside_the_limits_is_refused_while_the_checks_are_on_and_accepted_while_off()
        {
            var mapa = MapaInjecao();
            var vm = new MapaInjecaoTpsViewModel(mapa, false);
            var tempo = mapa[Rotacoes[0], Cargas[0]];

            // 25 through the cell is refused, and so is 30 set straight on the model object, so
            // the check lives on the model and not only on the cell.
            vm.Linhas[0][vm.Colunas[0]].Value = 25m;
            Assert.Equal(1m, tempo.Tempo);
            tempo.Tempo = 30m;
            Assert.Equal(1m, tempo.Tempo);

            vm.DisableMaxAndMinVerification();
            tempo.Tempo = 30m;
            Assert.Equal(30m, tempo.Tempo);

            // 40 is refused after checks are re-enabled, and Tempo keeps the 30 accepted while
            // they were off.
            vm.MarkRestorePoint();
            vm.EnableMaxAndMinVerification();
            tempo.Tempo = 40m;
            Assert.Equal(30m, tempo.Tempo);
        }

        [Fact]
        public void Switching_an_injection_map_to_pwm_and_back_gives_the_same_times()
        {
            var mapa = MapaInjecao();
            var vm = new MapaInjecaoTpsViewModel(mapa, true);
            // Checks are turned off first so that converted values are not refused.
            vm.DisableMaxAndMinVerification();

            vm.ChangeTempoPwm(true);
            // 1 ms mais 0 de dead time a 1000 RPM (60 ms por volta) é 1/60 da volta.
            Assert.Equal(100m / 60, mapa[Rotacoes[0], Cargas[0]].Tempo, 10);

            vm.ChangeTempoPwm(false);
            // Rounding to 10 places absorbs residue from dividing and multiplying back. The
            // expected order is row by row, cell by cell: 1000 RPM at TPS 0 and 50, then 2000,
            // then 3000.
            Assert.Equal(new[] { 1m, 1.1m, 2m, 2.1m, 3m, 3.1m },
                mapa.AsGenericEnumerable().SelectMany(l => l.AsGenericEnumerable()).Select(n => decimal.Round(n.Data.Tempo, 10)));
        }

        [Fact]
        public void The_commands_change_the_selected_cells_that_can_change()
        {
            var mapa = MapaInjecao();
            var vm = new MapaInjecaoTpsViewModel(mapa, false);
            vm.Linhas[0][vm.Colunas[0]].IsSelected = true;
            vm.Linhas[0][vm.Colunas[1]].IsSelected = true;
            // Both cells in row 0 are selected, but column 1 is locked, so commands should leave
            // its 1.1 alone.
            vm.Linhas[0][vm.Colunas[1]].CanChangeValue = false;
            Assert.True(vm.HasSelectedValues);

            // Cell (0,0) goes 1 → 1.51: a null parameter adds 0.01 and 0.5 adds 0.5.
            vm.IncrementCommand.Execute(null);
            vm.IncrementCommand.Execute(0.5m);
            Assert.Equal(1.51m, mapa[Rotacoes[0], Cargas[0]].Tempo);
            Assert.Equal(1.1m, mapa[Rotacoes[0], Cargas[1]].Tempo);

            vm.MaximizeCommand.Execute(null);
            Assert.Equal(TempoInjecao.MaximoTempo, mapa[Rotacoes[0], Cargas[0]].Tempo);
            // Row 1 is not selected, so its 2.0 is untouched.
            Assert.Equal(2m, mapa[Rotacoes[1], Cargas[0]].Tempo);

            vm.ClearSelection();
            Assert.False(vm.HasSelectedValues);
        }

        [Fact]
        public void A_scale_keeps_its_points_in_order_and_shows_them_up_to_the_maximum_rotation()
        {
            // The scale is a one-row map whose columns 1 to 3 hold 1000, 2000 and 3000 RPM.
            var linha = new IntegerField(1);
            var escala = new Mapa<RPM, IntegerField, IntegerField>();
            for (int i = 0; i < Rotacoes.Length; i++)
                escala[linha, new IntegerField(i + 1)] = new RPM((ushort)(1000 * (i + 1)));
            var vm = new EscalaRpm(Configuracoes(2000), escala);
            var meio = vm.Linhas[0][vm.Colunas[1]];

            // A maximum of 2000 leaves two of the three points shown.
            Assert.Equal(2, vm.Colunas.Count);
            meio.Value = 3500;
            Assert.Equal(2000m, meio.Value);
            // 2500 is accepted even though it is above the 2000 maximum, while 3500 leaves the
            // point at 2000; in line with the test name, 3500 would pass the next point, 3000.
            meio.Value = 2500;
            Assert.Equal(2500m, meio.Value);

            vm.DisableValueCheck();
            meio.Value = 3500;
            // With DisableValueCheck, the out-of-order 3500 is stored.
            Assert.Equal(3500m, meio.Value);
        }
    }
}
