/*
 * Computes linear and bilinear interpolation in decimal, with double and generic conversion
 * variants, and fills vectors and matrices with evenly spaced interpolated values. Each rounding
 * overload either calls its unrounded counterpart and passes the result to decimal.Round, or
 * repeats the formula inside that call. The vector and matrix builders map array indices onto a
 * grid that runs from 0 to the last index, so the first and last cells hold the given end or
 * corner values.
 */
namespace MathHelpers
{
    public static class Interpolator
    {
        /// <summary>
        /// Follows the straight line through (x0, f0) and (xn, fn); x outside that range
        /// extrapolates. When xn equals x0 the decimal division throws DivideByZeroException.
        /// </summary>
        public static decimal Linear(decimal x0, decimal f0, decimal xn, decimal fn, decimal x)
        {
            return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// Same formula in double, so equal xn and x0 yield infinity or NaN instead of throwing.
        /// </summary>
        public static double Linear(double x0, double f0, double xn, double fn, double x)
        {
            return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// decimal.Round uses banker's rounding and accepts a precisao only from 0 to 28.
        /// </summary>
        public static decimal Linear(decimal x0, decimal f0, decimal xn, decimal fn, decimal x, int precisao)
        {
            return decimal.Round(Linear(x0, f0, xn, fn,x), precisao);
        }

        /// <summary>
        /// Although the positions are int, multiplying by the decimal (fn - f0) makes the division
        /// decimal, so x0=0, f0=10, xn=4, fn=20, x=1 gives 12.5, not 12.
        /// </summary>
        public static decimal Linear(int x0, decimal f0, int xn, decimal fn, int x)
        {
            return f0 + ((x - x0) * (fn - f0) / (xn - x0));
        }

        public static decimal Linear(int x0, decimal f0, int xn, decimal fn, int x, int precisao)
        {
            return decimal.Round(f0 + ((x - x0) * (fn - f0) / (xn - x0)), precisao);
        }

        /// <summary>
        /// Every argument is widened to decimal with the given format provider, then the decimal
        /// result goes through Convert.ChangeType, so T must be a type that conversion supports.
        /// </summary>
        public static T Linear<T>(System.IConvertible x0, System.IConvertible f0, System.IConvertible xn, System.IConvertible fn, System.IConvertible x, System.IFormatProvider formatProvider)
        {
            var d_x0 = x0.ToDecimal(formatProvider);
            var d_f0 = f0.ToDecimal(formatProvider);
            var d_xn = xn.ToDecimal(formatProvider);
            var d_fn = fn.ToDecimal(formatProvider);
            var d_x = x.ToDecimal(formatProvider);

            return (T)System.Convert.ChangeType(Linear(d_x0, d_f0, d_xn, d_fn, d_x), typeof(T), formatProvider);
        }
       

        /// <summary>
        /// f0n is the value at (x0, yn) and fn0 the value at (xn, y0); each corner is weighted by
        /// the area of the opposite sub-rectangle, so at (x0, y0) the result is exactly f00.
        /// </summary>
        public static decimal BiLinear(decimal x0, decimal y0, decimal xn, decimal yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, decimal x, decimal y)
        {
            return (1M / ((xn - x0) * (yn - y0))) * (f00 * ((xn - x)*(yn - y)) + fn0 * ((x - x0)*(yn - y)) + f0n * ((xn - x)*(y - y0)) + fnn * ((x - x0)*(y - y0)));
        }

        public static decimal BiLinear(decimal x0, decimal y0, decimal xn, decimal yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, decimal x, decimal y, int precisao)
        {
            return decimal.Round(BiLinear(x0, y0, xn, yn, f00, f0n, fn0, fnn, x, y), precisao);
        }

        public static decimal BiLinear(int x0, int y0, int xn, int yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, int x, int y)
        {
            return (1M / ((xn - x0) * (yn - y0))) * (f00 * ((xn - x) * (yn - y)) +
                                                                fn0 * ((x - x0) * (yn - y)) +
                                                                f0n * ((xn - x) * (y - y0)) +
                                                                fnn * ((x - x0) * (y - y0)));
            
        }

        public static decimal BiLinear(int x0, int y0, int xn, int yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, int x, int y, int precisao)
        {
            
            return decimal.Round((1M / ((xn - x0) * (yn - y0))) * (f00 * ((xn - x) * (yn - y)) +
                                                                fn0 * ((x - x0) * (yn - y)) +
                                                                f0n * ((xn - x) * (y - y0)) +
                                                                fnn * ((x - x0) * (y - y0))),precisao);

        }

        /// <summary>
        /// Spreads numeroElementos points from f0 to f1 inclusive: f0=0, f1=10, count 3 gives 0, 5,
        /// 10. Max(count - 1, 1) keeps the divisor nonzero, so a count of 1 yields just f0 and a
        /// count of 0 an empty array.
        /// </summary>
        public static decimal[] VetorInterpolado(decimal f0, decimal f1, int numeroElementos)
        {
            var result = new decimal[numeroElementos];
            for (var i = 0; i < numeroElementos; i++)
                result[i] = Linear(0, f0, System.Math.Max(numeroElementos - 1, 1), f1, i);
            return result;
        } 

        /// <summary>
        /// Each element is rounded on its own.
        /// </summary>
        public static decimal[] VetorInterpolado(decimal f0, decimal f1, int numeroElementos, int precisao)
        {
            var result = new decimal[numeroElementos];
            for (var i = 0; i < numeroElementos; i++)
                result[i] = Linear(0, f0, System.Math.Max(numeroElementos - 1, 1), f1, i, precisao);
            return result;
        }

        /// <summary>
        /// Rows follow the x axis and columns the y axis, so f0n lands in row 0's last column and
        /// fn0 in the last row's first column.
        /// </summary>
        public static decimal[,] MatrizInterpolada(decimal f00, decimal f0n, decimal fn0, decimal fnn, int numeroLinhas, int numeroColunas)
        {
            var result = new decimal[numeroLinhas, numeroColunas];
            for (var l = 0; l < numeroLinhas; l++)
            for (var c = 0; c < numeroColunas; c++)
                result[l, c] = BiLinear(0, 0, System.Math.Max(numeroLinhas - 1, 1), System.Math.Max(numeroColunas - 1, 1), f00, f0n, fn0, fnn, l, c);
            return result;
        }

        public static decimal[,] MatrizInterpolada(decimal f00, decimal f0n, decimal fn0, decimal fnn, int numeroLinhas, int numeroColunas,int precisao)
        {
            var result = new decimal[numeroLinhas, numeroColunas];
            for (var l = 0; l < numeroLinhas; l++)
            for (var c = 0; c < numeroColunas; c++)
                    result[l, c] = BiLinear(0, 0, System.Math.Max(numeroLinhas - 1, 1), System.Math.Max(numeroColunas - 1, 1), f00, f0n, fn0, fnn, l, c, precisao);
            return result;
        }
    }
}
