/*
 * Turns the input-side CubeDimension into the Cubes type of the same name; the fully qualified
 * parameter keeps the two apart.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface ICubeDimensionGenerator
    {
        CubeDimension Generate(ObmeDor.CubeModel.CubeDimension cubeDimension);
    }
}
