using System;

namespace Pelvazo.Utilities
{
    public static class NumericExtensions
    {
        /// <summary>
        /// Always returns a power strictly above the value: 8 with base 2 gives 16, and 9 also
        /// gives 16.
        /// </summary>
        public static double NextPowerOf(this double value, int @base)
        {
            var log = Math.Log(value, @base);
            var ceil = Math.Ceiling(log);

            var next = Math.Pow(@base, ceil);
            return (next > value) ? next : next * @base;
        }

        public static float RoundDown(this float number, int decimalPlaces)
        {
            if (decimalPlaces < 0)
                throw new ArgumentException("decimalPlaces must be >= 0");

            double factor = Math.Pow(10, decimalPlaces);
            // Floors toward negative infinity, so -1.25 to one place becomes -1.3.
            return (float)(Math.Floor(number * factor) / factor);
        }

        /// <summary>
        /// Returns the next float below x; NaN is returned unchanged and negative infinity stays as
        /// it is.
        /// </summary>
        public static float BitDecrement(float x)
        {
            // from http://stackoverflow.com/a/5925192
            Int32 bits = FloatToInt32Bits(x);
            // An exponent of all ones marks infinity or NaN.
            if ((bits & 0x7f800000) >= 0x7f800000)
            {
                // infinity
                if (bits == 0x7f800000)
                    // positive infinity
                    return float.MaxValue;
                return x;
            }

            // Positive zero steps down to the smallest negative denormal.
            if (bits == 0)
                // moving to next float down, so negative
                return -float.Epsilon;

            // JVM and .NET differ in how Float.MIN_VALUE and Float.Epsilon are specified;
            // JVM is the smallest denormalized number, .NET is the smallest normalized
            // see http://stackoverflow.com/questions/9315112/math-ulp-in-net
            bits += (bits < 0) ? +1 : -1;
            // Moving the raw bits by one moves to the neighbouring float because float bit
            // patterns sort by magnitude; negative numbers use sign-magnitude, so adding one makes
            // them more negative.
            return Int32BitsToFloat(bits);
        }

        static Int32 FloatToInt32Bits(float value)
        {
            return BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
        }

        static float Int32BitsToFloat(Int32 value)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(value), 0);
        }
    }
}
