/*
 * Creates the CubePermission for one ResolvedModelRole, with the read-only list of input-side cube
 * dimensions supplied alongside.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security
{
    public interface ICubePermissionGenerator
    {
        CubePermission Generate(ResolvedModelRole role, IReadOnlyList<CubeDimension> cubeDimensions);
    }
}
