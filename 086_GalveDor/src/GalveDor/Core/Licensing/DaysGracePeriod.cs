/*
 * Immutable grace-period settings: the parameterless constructor keeps the defaults of 60 grace
 * days and 90 counted days, and the other constructor replaces both values without any validation.
 */
namespace GalveDor.Core.Licensing
{
    public class DaysGracePeriod : IGracePeriod
    {
        public int NumberOfDaysGrace { get; } = 60;
        public int PreviousDaysCounted { get; } = 90;

        public DaysGracePeriod() { }

        public DaysGracePeriod(int numberOfDaysGrace, int previousDaysCounted)
        {
            this.NumberOfDaysGrace = numberOfDaysGrace;
            this.PreviousDaysCounted = previousDaysCounted;
        }
    }
}
