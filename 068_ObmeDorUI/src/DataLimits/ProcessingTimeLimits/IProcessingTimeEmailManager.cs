/*
 * Declares the same two emails as the distributor, plus a method that clears the last notification
 * time.
 */
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits;

public interface IProcessingTimeEmailManager
{
    void SendWarningEmail(WarningProcessingTimeEvaluation warningEvaluation);
    void SendBlockedEmail(BlockedProcessingTimeEvaluation blockedEvaluation);
    void ClearLastNotificationTime();
}
