/*
 * Takes the same role and cube dimension inputs as the alter variant but no database id, and
 * yields a CubePermissionObjectDefinition.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface ICubePermissionObjectDefinitionGenerator
    {
        CubePermissionObjectDefinition Generate(ResolvedModelRole role, IReadOnlyList<CubeDimension> cubeDimensions);
    }
}
