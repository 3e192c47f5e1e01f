/*
 * Gives four ordering options: Key, Name, AttributeKey and AttributeName.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    public enum OrderBy
    {
        Key,
        Name,
        AttributeKey,
        AttributeName
    }
}
