/*
 * Three read levels, with Basic numerically between None and Allowed.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public enum ReadDefinitionAccess
    {
        None,
        Basic,
        Allowed
    }
}
