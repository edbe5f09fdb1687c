/*
 * Checks Interpolator's linear, bilinear, vector and matrix helpers against hand-worked values. A
 * trailing digit count rounds the results to that many places.
 */
using System.Globalization;
using MathHelpers;
using Xunit;

namespace Tests
{
    public class MathHelpersTests
    {
        [Fact]
        public void Linear_interpolates_between_two_points()
        {
            Assert.Equal(15m, Interpolator.Linear(10m, 10m, 20m, 20m, 15m));
            Assert.Equal(2.5, Interpolator.Linear(0.0, 0.0, 4.0, 10.0, 1.0));
            // Ten over a span of 3, taken at 1, is 10/3, rounded to 4 places.
            Assert.Equal(3.3333m, Interpolator.Linear(0, 0m, 3, 10m, 1, 4));
            // Halfway between 5 and 10 gives 7.5.
            Assert.Equal(7.5m, Interpolator.Linear<decimal>(0, 5, 2, 10, 1, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void BiLinear_weights_the_four_corners()
        {
            // corners: (0,0)=0, (0,2)=20, (2,0)=40, (2,2)=100
            Assert.Equal(20m, Interpolator.BiLinear(0m, 0m, 2m, 2m, 0m, 20m, 40m, 100m, 0m, 2m));
            Assert.Equal(40m, Interpolator.BiLinear(0, 0, 2, 2, 0m, 20m, 40m, 100m, 2, 0));
            // At the centre each corner weighs a quarter: (0+20+40+100)/4 = 40.
            Assert.Equal(40m, Interpolator.BiLinear(0, 0, 2, 2, 0m, 20m, 40m, 100m, 1, 1));
            // Only corner (3,3) = 9 counts, weighted 1/3 · 1/9, which gives 1/3, shown as 0.333 at
            // 3 places.
            Assert.Equal(0.333m, Interpolator.BiLinear(0m, 0m, 3m, 3m, 0m, 0m, 0m, 9m, 1m, 1m / 3m, 3));
        }

        [Fact]
        public void VetorInterpolado_spreads_from_first_to_last()
        {
            Assert.Equal(new[] { 0m, 5m, 10m }, Interpolator.VetorInterpolado(0m, 10m, 3));
            // The step is 10/3, so 3.33 and 6.67 at 2 places.
            Assert.Equal(new[] { 0m, 3.33m, 6.67m, 10m }, Interpolator.VetorInterpolado(0m, 10m, 4, 2));
            // A single point yields just the first value.
            Assert.Equal(new[] { 7m }, Interpolator.VetorInterpolado(7m, 10m, 1));
            Assert.Equal(new[] { 7m }, Interpolator.VetorInterpolado(7m, 10m, 1, 2));
        }

        [Fact]
        public void MatrizInterpolada_fills_rows_and_columns()
        {
            var matriz = Interpolator.MatrizInterpolada(0m, 20m, 40m, 100m, 3, 3);
            var arredondada = Interpolator.MatrizInterpolada(0m, 10m, 0m, 10m, 2, 4, 1);

            Assert.Equal(20m, matriz[0, 2]);
            Assert.Equal(40m, matriz[2, 0]);
            // Corners land at the matrix's corners and the centre averages all four.
            Assert.Equal(40m, matriz[1, 1]);
            // Each row runs 0 to 10 over 4 columns, so column 1 is 3.33, rounded to 3.3.
            Assert.Equal(3.3m, arredondada[1, 1]);

            // With one row or one column, the corner values still land at the ends.
            Assert.Equal(20m, Interpolator.MatrizInterpolada(0m, 20m, 40m, 100m, 1, 3)[0, 2]);
            Assert.Equal(40m, Interpolator.MatrizInterpolada(0m, 20m, 40m, 100m, 3, 1, 1)[2, 0]);
        }
    }
}
