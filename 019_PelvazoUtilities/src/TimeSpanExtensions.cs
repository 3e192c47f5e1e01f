using System;

namespace Pelvazo.Utilities
{
    public static class TimeSpanExtensions
    {
        /// <summary>What is left of value after taking out whole multiples of divisor.</summary>
        public static TimeSpan ModulusBy(this TimeSpan value, TimeSpan divisor) => TimeSpan.FromTicks(value.Ticks % divisor.Ticks);

        public static TimeSpan MultiplyBy(this TimeSpan value, int factor) => TimeSpan.FromTicks(value.Ticks * factor);

        public static TimeSpan PositiveOrZero(this TimeSpan value) => value < TimeSpan.Zero ? TimeSpan.Zero : value;
    }
}
