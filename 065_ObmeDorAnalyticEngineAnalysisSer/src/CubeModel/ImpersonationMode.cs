/*
 * Default has value zero, so an unset ImpersonationMode means Default.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum ImpersonationMode
    {
        Default,
        ImpersonateAccount,
        ImpersonateCurrentUser
    }
}
