/*
 * Elementwise helpers on double arrays, used by the kernels. Binary operations loop over x2.Length
 * but size their result from x1, so a shorter x2 leaves trailing result entries at 0, and a longer
 * x2 throws an IndexOutOfRangeException. Every method except Clear returns a new array and leaves
 * its inputs unchanged.
 */
using System;

namespace WindowsFormsApplication1
{
    public static class Vector
    {

        /// <summary>
        /// Sets every entry of x1 to zero in place.
        /// </summary>
        public static void Clear(double[] x1)
        {
            int i;
            for (i = 0; i < x1.Length; i++)
            {
                x1[i] = 0.0f;
            }
        }
        /// <summary>
        /// Returns an independent copy, so later writes to the result do not affect x.
        /// </summary>
        public static double[] Assign(double[] x)
        {
            int i;
            double[] res = new double[x.Length];
            for (i = 0; i < x.Length; i++)
            {
                res[i] = x[i];
            }
            return res;
        }
        /// <summary>
        /// Euclidean distance, for example {0,0} and {3,4} give 5.
        /// </summary>
        public static double Dist(double[] x1, double[] x2)
        {
            int i;
            double res = 0.0f;
            for (i = 0; i < x2.Length; i++)
            {
                res += (x1[i] - x2[i]) * (x1[i] - x2[i]);
            }
            return Math.Sqrt(res);
        }
        /// <summary>
        /// Euclidean norm, for example {3,4} gives 5.
        /// </summary>
        public static double Length(double[] x)
        {
            int i;
            double res = 0.0f;
            for (i = 0; i < x.Length; i++)
            {
                res += x[i] * x[i];
            }
            return Math.Sqrt(res);
        }
        /// <summary>
        /// Componentwise product, for example {2,3} and {4,5} give {8,15}.
        /// </summary>
        public static double[] Mult(double[] x1, double[] x2)
        {
            int i;
            double[] res = new double[x1.Length];
            for (i = 0; i < x2.Length; i++)
            {
                res[i] = x1[i] * x2[i];
            }
            return res;
        }
        public static double[] Mult(double[] x1, double x2)
        {
            int i;
            double[] res = new double[x1.Length];
            for (i = 0; i < x1.Length; i++)
            {
                res[i] = x1[i] * x2;
            }
            return res;
        }
        /// <summary>
        /// Entries of x1 beyond x2.Length are ignored in the sum.
        /// </summary>
        public static double DotProduct(double[] x1, double[] x2)
        {
            int i;
            double res = 0.0f;
            for (i = 0; i < x2.Length; i++)
            {
                res += x1[i] * x2[i];
            }
            return res;
        }
        public static double[] Add(double[] x1, double[] x2)
        {
            int i;
            double[] res = new double[x1.Length];
            for (i = 0; i < x2.Length; i++)
            {
                res[i] = x1[i] + x2[i];
            }
            return res;
        }
        /// <summary>
        /// For example, Sub({5,3},{2}) gives {3,0}, because the second entry is never assigned.
        /// </summary>
        public static double[] Sub(double[] x1, double[] x2)
        {
            int i;
            double[] res = new double[x1.Length];
            for (i = 0; i < x2.Length; i++)
            {
                res[i] = x1[i] - x2[i];
            }
            return res;
        }
        /// <summary>
        /// Dividing by 0 follows IEEE rules and gives infinity or NaN, not an exception.
        /// </summary>
        public static double[] Div(double[] x1, double x2)
        {
            int i;
            double[] res = new double[x1.Length];
            for (i = 0; i < x1.Length; i++)
            {
                res[i] = x1[i] / x2;
            }
            return res;
        }
    };

}
