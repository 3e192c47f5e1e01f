/*
 * Returns long-running query details for the last given number of days.
 */
namespace ObmeDor.UI.QueryTimeout;

public interface ILongRunningQueryDetailProvider
{
    IReadOnlyList<ResourceLongRunningQueryDetails> LongRunningQueryDetailsSince(int daysAgo);
}
