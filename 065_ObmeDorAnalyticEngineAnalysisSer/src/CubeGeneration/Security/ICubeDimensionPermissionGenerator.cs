/*
 * Builds a Security CubeDimensionPermission from a Core.Security ICubeDimensionPermission and the
 * input-side cube dimension it applies to.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security
{
    public interface ICubeDimensionPermissionGenerator
    {
        CubeDimensionPermission Generate(ICubeDimensionPermission permission, ObmeDor.CubeModel.CubeDimension cubeDimension);
    }
}
