/*
 * Builds the alter command for one role's cube permission. The definition comes from the injected
 * generator, and the tag addresses it by the given database id, a fixed cube id and the permission
 * id read from that definition. The class is registered as a single instance under its interface.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using CubeDimension = ObmeDor.CubeModel.CubeDimension;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] { typeof(ICubePermissionAlterGenerator) })]
    internal class CubePermissionAlterGenerator : ICubePermissionAlterGenerator
    {
        private ICubePermissionObjectDefinitionGenerator _objectDefinitionGenerator;

        public CubePermissionAlterGenerator(ICubePermissionObjectDefinitionGenerator objectDefinitionGenerator)
        {
            _objectDefinitionGenerator = objectDefinitionGenerator;
        }

        public CubePermissionAlter Generate(string databaseId, ResolvedModelRole role, IReadOnlyList<CubeDimension> cubeDimensions)
        {
            // Built first because the tag's permission id is read from it.
            var cubePermissionObjectDefinition = _objectDefinitionGenerator.Generate(role, cubeDimensions);

            // CubeId is always the same literal, so every permission this produces targets one
            // cube name within the database.
            var cubePermissionAlter = new CubePermissionAlter
            {
                ObjectTag = new CubePermissionObjectTag
                {
                    DatabaseId = databaseId,
                    CubeId = "Pelvazo Cube",
                    CubePermissionId = cubePermissionObjectDefinition.CubePermission.Id
                },

                ObjectDefinition = cubePermissionObjectDefinition
            };

            return cubePermissionAlter;
        }
    }
}
