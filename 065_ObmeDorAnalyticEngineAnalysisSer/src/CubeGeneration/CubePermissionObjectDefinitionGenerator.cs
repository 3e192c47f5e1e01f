/*
 * Wraps the cube permission that ICubePermissionGenerator produces for a role and its cube
 * dimensions in a CubePermissionObjectDefinition, and adds nothing else. Registered as one shared
 * instance under ICubePermissionObjectDefinitionGenerator.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] {typeof (ICubePermissionObjectDefinitionGenerator)})]
    internal class CubePermissionObjectDefinitionGenerator : ICubePermissionObjectDefinitionGenerator
    {
        private readonly ICubePermissionGenerator _cubeSecurityGenerator;

        public CubePermissionObjectDefinitionGenerator(ICubePermissionGenerator cubeSecurityGenerator)
        {
            _cubeSecurityGenerator = cubeSecurityGenerator;
        }

        // Role and dimensions are handed unchanged to the permission generator; CubePermission is
        // the only property set on the definition.
        public CubePermissionObjectDefinition Generate(ResolvedModelRole role, IReadOnlyList<CubeDimension> cubeDimensions)
        {
            return new CubePermissionObjectDefinition
            {
                CubePermission = _cubeSecurityGenerator.Generate(role, cubeDimensions),
            };
        }
    }
}
