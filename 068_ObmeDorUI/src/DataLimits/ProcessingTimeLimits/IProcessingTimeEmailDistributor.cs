/*
 * Declares a warning email and a blocked email, each taking its own evaluation type.
 */
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits;

public interface IProcessingTimeEmailDistributor
{
    void SendWarningEmail(WarningProcessingTimeEvaluation warningEvaluation);
    void SendBlockedEmail(BlockedProcessingTimeEvaluation blockedEvaluation);
}
