/*
 * StopProcessing has value zero and is therefore the default action.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum KeyErrorLimitAction
    {
        StopProcessing,
        StopLogging
    }
}
