/*
 * ObjectProperties has value zero and is the default expansion; ExpandFull has value one.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum ObjectExpansion
    {
        ObjectProperties,
        ExpandFull
    }
}
