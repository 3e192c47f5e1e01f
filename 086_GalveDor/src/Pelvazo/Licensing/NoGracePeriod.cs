/*
 * Supplies one shared IGracePeriod that reports zero grace days and zero previously counted days.
 */
using System.Security.Cryptography.X509Certificates;

namespace Pelvazo.Licensing
{
    public class NoGracePeriod : IGracePeriod
    {
        private static NoGracePeriod _instance;
            
        /// <summary>
        /// The private constructor leaves Instance as the only way to obtain one.
        /// </summary>
        private NoGracePeriod()
        { }

        public static NoGracePeriod Instance { get => _instance ?? (_instance = new NoGracePeriod()); }

        public  int NumberOfDaysGrace =>  0;

        public  int PreviousDaysCounted =>  0;
    }
}
