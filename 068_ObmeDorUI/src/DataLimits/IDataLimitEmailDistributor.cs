/*
 * Declares a warning email that takes day counts and a parameterless blocked email.
 */
namespace ObmeDor.UI.DataLimits;

public interface IDataLimitEmailDistributor
{
    void SendWarningEmail(int daysInBreach, int daysLimit);
    void SendBlockedEmail();
}
