/*
 * Supplies one shared IGracePeriod reporting TimeSpan.MaxValue.Days, the largest whole-day count a
 * TimeSpan holds, for both grace length and previously counted days.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Pelvazo.Licensing
{
	public class ForeverGracePeriod : IGracePeriod
	{
        private static ForeverGracePeriod _instance = null;
        
		private ForeverGracePeriod()
		{ }

        /// <summary>
        /// Built on first access, then reused.
        /// </summary>
        public static ForeverGracePeriod Instance { get => _instance ?? (_instance = new ForeverGracePeriod()); }

        public  int NumberOfDaysGrace =>  TimeSpan.MaxValue.Days;

        public  int PreviousDaysCounted =>  TimeSpan.MaxValue.Days;
    }
}
