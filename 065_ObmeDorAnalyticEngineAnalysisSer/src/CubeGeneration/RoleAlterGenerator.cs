/*
 * Builds the alter command for one role. The role's object definition comes from
 * IRoleObjectDefinitionGenerator, and the method attaches an object tag that addresses that role
 * in the given database.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] {typeof (IRoleAlterGenerator)})]
    internal class RoleAlterGenerator : IRoleAlterGenerator
    {
        private readonly IRoleObjectDefinitionGenerator _objectDefinitionGenerator;

        public RoleAlterGenerator(IRoleObjectDefinitionGenerator objectDefinitionGenerator)
        {
            _objectDefinitionGenerator = objectDefinitionGenerator;
        }

        public RoleAlter Generate(string databaseId, ResolvedModelRole role)
        {
            var objectDefinition = _objectDefinitionGenerator.Generate(role);

            // RoleId is read back from the generated definition, so the tag always names the role
            // that the definition carries; databaseId is used as given.
            return new RoleAlter
            {
                ObjectTag = new RoleObjectTag
                {
                    DatabaseId = databaseId,
                    RoleId = objectDefinition.Role.Id,
                },
                ObjectDefinition = objectDefinition,
            };
        }
    }
}
