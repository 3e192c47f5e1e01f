/*
 * The members are in alphabetical order. AverageOfChildren has value zero and is the default, and
 * inserting a member renumbers the ones after it.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum AggregateFunction
    {
        AverageOfChildren,
        ByAccount,
        Count,
        DistinctCount,
        FirstChild,
        FirstNonEmpty,
        LastChild,
        LastNonEmpty,
        Max,
        Min,
        None,
        Sum,
    }
}
