/*
 * Holds an on/off switch plus optional start and end dates for date filtering.
 */
using NodaTime;


namespace ObmeDor.Core.DomainModel
{
    public class GlobalDateFilterSettings
    {
        public bool Enabled { get; set; }

        public LocalDate? StartDate { get; set; }

        public LocalDate? EndDate { get; set; }
    }
}
