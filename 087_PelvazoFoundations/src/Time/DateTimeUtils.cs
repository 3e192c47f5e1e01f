using System;

namespace Pelvazo.Time
{
    public static class DateTimeUtils
    {
        /// <summary>The start of yesterday, local time.</summary>
        public static DateTime Yesterday => DateTime.Today.AddDays(-1);
    }
}
