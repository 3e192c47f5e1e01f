/*
 * Maps a DimensionAttribute to a MeasureGroupAttribute. The key-attribute generator has exactly
 * the same signature, so the two are easy to mix up.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    public interface IMeasureGroupDimensionAttributeGenerator
    {
        MeasureGroupAttribute Generate(DimensionAttribute dimensionAttribute);
    }
}
