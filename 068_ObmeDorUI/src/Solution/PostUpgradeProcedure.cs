/*
 * Options for the processing that follows a solution upgrade, with NoProcess at 0.
 */
namespace ObmeDor.UI.Solution
{
    public enum PostUpgradeProcedure
    {
        NoProcess,
        ForceProcess,
        ProcessOnPublishedModel
    }
}
