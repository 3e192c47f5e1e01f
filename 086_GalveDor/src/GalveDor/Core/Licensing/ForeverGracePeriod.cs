/*
 * Supplies one shared IGracePeriod that reports the largest whole-day count a TimeSpan can hold,
 * for both grace days and counted days.
 */
using System;

namespace GalveDor.Core.Licensing
{
    public class ForeverGracePeriod : IGracePeriod
    {
        private static ForeverGracePeriod _instance;

        private ForeverGracePeriod()
        {
            
        }

        public static ForeverGracePeriod Instance => _instance ?? (_instance = new ForeverGracePeriod());

        /// <summary>
        /// TimeSpan.MaxValue.Days evaluates to 10675199.
        /// </summary>
        public int NumberOfDaysGrace => TimeSpan.MaxValue.Days;
        public int PreviousDaysCounted => TimeSpan.MaxValue.Days;
    }
}
