/*
 * Maps one input-side CHierarchy to a CubeDimensionHierarchy in the Cubes namespace.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    public interface ICubeDimensionHierarchyGenerator
    {
        CubeDimensionHierarchy Generate(CHierarchy hierarchy);
    }
}
