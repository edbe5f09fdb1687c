/*
 * Checks the core model types. It covers the two-key Mapa grid, written through its indexers and
 * read back through its row and item enumerators, and the range validation that sensor and setting
 * classes report through INotifyDataErrorInfo. It also covers the level a recommended range gives
 * and the property-change notifications. Each test builds its own objects, so the tests share no
 * state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ALMETO.Core;
using ValidationHelpers;
using Xunit;

namespace Tests
{
    public class ALMETOCoreTests
    {
        [Fact]
        public void Mapa_filled_through_its_indexers_reads_back_through_its_enumerators()
        {
            // Values are decimals, keyed here by two ints: a row key (Linha) first, then a load
            // key (Carga).
            var mapa = new Mapa<decimal, int, int>();
            mapa[1000, 10] = 1.5m;
            mapa[1000, 20] = 2.5m;
            mapa[2000, 10] = 3.5m;
            ((IMapa)mapa)[2000, 20] = 4.5m;

            Assert.Equal(2.5m, mapa[1000][20]);
            Assert.Equal(4.5m, ((IMapa)mapa)[2000, 20]);

            // Flattening rows and then their items yields "row:load=value", for example
            // 1000:10=1.5; the expected order is row by row and load by load.
            var itens = mapa.AsGenericEnumerable()
                .SelectMany(linha => linha.AsGenericEnumerable())
                .Select(item => item.Linha + ":" + item.Carga + "=" + item.Data);
            Assert.Equal(new[] { "1000:10=1.5", "1000:20=2.5", "2000:10=3.5", "2000:20=4.5" }, itens);

            var linhas = ((IEnumerable<IMapaLinhaItem>)mapa).Select(linha => linha.Linha);
            // Row keys come back as object through the non-generic interface, so the expected
            // array is object[] holding ints.
            Assert.Equal(new object[] { 1000, 2000 }, linhas);
            // A row key that was never written throws, rather than yielding an empty row.
            Assert.Throws<KeyNotFoundException>(() => mapa[3000]);
        }

        [Fact]
        public void A_field_out_of_range_gets_an_error_and_loses_it_back_in_range()
        {
            var rpm = new RPM(1000);
            var tps = new TPS(50);
            var changed = new List<string>();
            ((INotifyDataErrorInfo)tps).ErrorsChanged += (s, e) => changed.Add(e.PropertyName);

            // 101 lies above TPS's maximum of 100 (error.Maximum), so exactly one
            // RangeValidationError at Required level is recorded.
            tps.Porcentagem = 101;
            var error = Assert.IsType<RangeValidationError>(tps.GetErrors("Porcentagem").Cast<ValidationError>().Single());
            Assert.True(tps.HasErrors);
            Assert.Equal(ErrorLevel.Required, error.Level);
            Assert.Equal("Acima do range", error.Description);
            Assert.Equal(100m, error.Maximum);

            // The maximum is inclusive: 100 clears the error, and ErrorsChanged fires twice in
            // all, once when the error is added and once when it is removed.
            tps.Porcentagem = 100;
            Assert.False(tps.HasErrors);
            Assert.Empty(tps.GetErrors("Porcentagem"));
            Assert.Equal(new[] { "Porcentagem", "Porcentagem" }, changed);

            rpm.Rotacoes = 20001;
            // GetErrors also accepts an expression that selects the property, instead of its name.
            Assert.Equal("Acima do range", rpm.GetErrors(() => rpm.Rotacoes).Cast<ValidationError>().Single().Description);
            // A negative Value leaves Rotacoes at 0 with no error, and GetPeriodo then reports 0m
            // for zero revolutions.
            rpm.Value = -5;
            Assert.Equal(0, rpm.Rotacoes);
            Assert.False(rpm.HasErrors);
            Assert.Equal(0m, rpm.GetPeriodo());

            // Constructing with an out-of-range 150 already records the error, and its Default is
            // the class's DefaultPorcentagem.
            var correcao = new CorrecaoDecimal(150);
            Assert.Equal(CorrecaoDecimal.DefaultPorcentagem, ((RangeValidationError)correcao.GetErrors("Porcentagem").Cast<ValidationError>().Single()).Default);
        }

        [Fact]
        public void The_recommended_range_gives_the_lower_level()
        {
            // Checked against 6000: 20 falls outside even the required range, so Required; 1 falls
            // inside it but outside the recommended range, so Warning; 5 falls inside both, so
            // null.
            var tempo = new TempoInjecao(20);

            Assert.Equal(ErrorLevel.Required, tempo.ValidateAgainst(6000).Level);
            tempo.Tempo = 1;
            Assert.Equal(ErrorLevel.Warning, tempo.ValidateAgainst(6000).Level);
            Assert.True(ErrorLevel.Warning < ErrorLevel.Required);
            tempo.Tempo = 5;
            Assert.Null(tempo.ValidateAgainst(6000));
        }

        [Fact]
        public void Changes_are_notified_by_property_name()
        {
            var ponto = new PontoIgnicao();
            var changed = new List<string>();
            ponto.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The first 61 raises HasErrors before Ponto; repeating the same value raises nothing,
            // and AjusteRapido raises only its own name.
            ponto.Ponto = 61;
            ponto.Ponto = 61;
            ponto.AjusteRapido = 2;

            Assert.Equal(new[] { "HasErrors", "Ponto", "AjusteRapido" }, changed);
        }
    }
}
