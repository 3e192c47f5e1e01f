/*
 * Maps one input-side DimensionAttribute to one CubeDimensionAttribute in the Cubes namespace.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    public interface ICubeDimensionAttributeGenerator
    {
        CubeDimensionAttribute Generate(DimensionAttribute attribute);
    }
}
