/*
 * Sends a warning email for query records, given the number of grace days remaining.
 */
namespace ObmeDor.UI.QueryTimeout;

public interface ILongRunningQueryEmailDistributor
{
    void SendWarningEmail(IReadOnlyList<ResourceLongRunningQueryDetails> longRunningQueryRecords, int gracePeriodDaysLeft);
}
