/*
 * Supplies one shared IGracePeriod that grants no grace days and counts no previous days.
 */
namespace GalveDor.Core.Licensing
{
    public class NoGracePeriod : IGracePeriod
    {
        private static NoGracePeriod _instance;

        private NoGracePeriod()
        {
            
        }

        /// <summary>
        /// Created on first access, then reused.
        /// </summary>
        public static NoGracePeriod Instance => _instance ?? (_instance = new NoGracePeriod());

        public int NumberOfDaysGrace => 0;
        public int PreviousDaysCounted => 0;
    }
}
