/*
 * From one ResolvedModelRole, builds either the Security Role or its DatabasePermission, through
 * two separate methods.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security
{
    public interface ICubeSecurityGenerator
    {
        Role GenerateRole(ResolvedModelRole role);
        DatabasePermission GenerateDatabasePermission(ResolvedModelRole role);
    }
}
