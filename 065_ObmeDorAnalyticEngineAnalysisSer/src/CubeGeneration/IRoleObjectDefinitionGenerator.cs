/*
 * Builds a RoleObjectDefinition from one ResolvedModelRole; unlike the alter generator, it needs
 * no database id.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IRoleObjectDefinitionGenerator
    {
        RoleObjectDefinition Generate(ResolvedModelRole role);
    }
}
