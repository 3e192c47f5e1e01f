/*
 * Creates a CubePermissionAlter for one role in the database named by databaseId, given the
 * input-side cube dimensions.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface ICubePermissionAlterGenerator
    {
        CubePermissionAlter Generate(string databaseId, ResolvedModelRole role, IReadOnlyList<CubeDimension> cubeDimensions);
    }
}
