/*
 * Builds a Dimensions Dimension from an input-side one, given the cube configuration and a flag
 * saying whether large string stores are supported.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions
{
    internal interface IDimensionGenerator
    {
        Dimension Generate(ObmeDor.CubeModel.Dimension dimension, ICubeConfiguration cubeConfiguration, bool largeStringStoresSupported);
    }
}
