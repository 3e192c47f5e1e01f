/*
 * Period that history compaction uses, either Day as 0 or Month as 1.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public enum CompactHistoryPeriod
    {
        Day,
        Month
    }
}
