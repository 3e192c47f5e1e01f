/*
 * Lists three attribute usages: Regular, Key or Parent.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    public enum DimensionAttributeUsage
    {
        Regular,
        Key,
        Parent
    }
}
