/*
 * Source-data read permission is None or Allowed, and defaults to None.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public enum ReadSourceDataAccess
    {
        None,
        Allowed
    }
}
