/*
 * Read permission is either None or Allowed, and defaults to None.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public enum ReadAccess
    {
        None,
        Allowed
    }
}
