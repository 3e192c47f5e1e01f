/*
 * Takes no parameters, so the returned Binding can depend only on the implementation.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions
{
    internal interface IDimensionSourceGenerator
    {
        Binding Generate();
    }
}
