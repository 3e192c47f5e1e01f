/*
 * Takes no input, so any change in the returned ProactiveCaching has to come from the
 * implementation itself.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions
{
    internal interface IProactiveCachingGenerator
    {
        ProactiveCaching Generate();
    }
}
