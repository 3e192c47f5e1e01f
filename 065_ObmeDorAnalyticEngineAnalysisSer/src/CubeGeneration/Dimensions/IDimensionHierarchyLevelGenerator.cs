/*
 * Maps a single CHierarchyLevel to a DimensionHierarchyLevel, one level per call.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions
{
    public interface IDimensionHierarchyLevelGenerator
    {
        DimensionHierarchyLevel Generate(CHierarchyLevel level);
    }
}
