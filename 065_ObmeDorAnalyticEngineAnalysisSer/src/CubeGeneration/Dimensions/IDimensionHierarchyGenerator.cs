/*
 * Maps a CHierarchy to a DimensionHierarchy; hierarchy levels have their own generator interface.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions
{
    public interface IDimensionHierarchyGenerator
    {
        DimensionHierarchy Generate(CHierarchy hierarchy);
    }
}
