/*
 * Three outcomes of a summary check: none recorded, stale or current.
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public enum SummaryStatus
    {
        NoSummaryRecorded,
        SummaryIsStale,
        SummaryIsCurrent
    }
}
