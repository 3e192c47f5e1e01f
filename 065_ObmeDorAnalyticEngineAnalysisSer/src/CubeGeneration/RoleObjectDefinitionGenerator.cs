/*
 * Produces a role object definition whose only content is the role that
 * ICubeSecurityGenerator.GenerateRole builds from the resolved model role; RoleAlterGenerator
 * takes its tag's RoleId from this Role. Registered as one shared instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] {typeof (IRoleObjectDefinitionGenerator)})]
    internal class RoleObjectDefinitionGenerator : IRoleObjectDefinitionGenerator
    {
        private readonly ICubeSecurityGenerator _cubeSecurityGenerator;

        public RoleObjectDefinitionGenerator(ICubeSecurityGenerator cubeSecurityGenerator)
        {
            _cubeSecurityGenerator = cubeSecurityGenerator;
        }

        public RoleObjectDefinition Generate(ResolvedModelRole role)
        {
            return new RoleObjectDefinition
            {
                Role = _cubeSecurityGenerator.GenerateRole(role),
            };
        }
    }
}
