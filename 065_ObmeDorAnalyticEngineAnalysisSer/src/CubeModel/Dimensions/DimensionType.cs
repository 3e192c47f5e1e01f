/*
 * Separates regular dimensions from time dimensions with two values.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    public enum DimensionType
    {
        Regular,
        Time
    }
}
