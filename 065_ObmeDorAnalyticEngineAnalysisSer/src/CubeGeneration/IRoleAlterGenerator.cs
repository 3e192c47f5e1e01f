/*
 * Builds a RoleAlter for one ResolvedModelRole inside the database named by databaseId.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IRoleAlterGenerator
    {
        RoleAlter Generate(string databaseId, ResolvedModelRole role);
    }
}
