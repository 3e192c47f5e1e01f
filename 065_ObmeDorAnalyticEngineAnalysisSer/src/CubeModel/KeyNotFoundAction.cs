/*
 * default(KeyNotFoundAction) is IgnoreError, the member with value zero.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum KeyNotFoundAction
    {
        IgnoreError,
        ReportAndContinue,
        ReportAndStop
    }
}
