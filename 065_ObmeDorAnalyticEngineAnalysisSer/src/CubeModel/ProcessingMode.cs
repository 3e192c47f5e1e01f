/*
 * LazyAggregations has value zero, so default(ProcessingMode) is LazyAggregations, not Regular.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum ProcessingMode
    {
        LazyAggregations, // asynchronous aggregation processing
        Regular
    }
}
