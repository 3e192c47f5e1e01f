/*
 * Eight trigger kinds; Unknown is 0 and so is the default value.
 */
namespace ObmeDor.UI.Processing;

public enum TriggerType
{
    Unknown,
    Manual,
    Support,
    ApiUser,
    Scheduled,
    SolutionUpgrade,
    ClientTools,
    FromAnalytic
}
