/*
 * Produces two serialized XMLA commands for one resolved model role: a role alter and a cube
 * permission alter. The permission alter's name gets a random suffix. The suffix is a space plus
 * up to ten characters of a short-formatted new GUID, passed to AppendSuffix with the Analysis
 * Services maximum name length. Because of this, repeated calls yield permissions with different
 * names. The results always come back in the same order: role first, then permission. The class is
 * a single shared instance, and its only state is the two generators.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = [typeof(IRoleXmlaProvider)])]
    internal class AnalysisServicesRoleXmlaProvider : IRoleXmlaProvider
    {
        private readonly IRoleAlterGenerator _roleAlterGenerator;
        private readonly ICubePermissionAlterGenerator _cubePermissionAlterGenerator;

        public AnalysisServicesRoleXmlaProvider(
            IRoleAlterGenerator roleAlterGenerator,
            ICubePermissionAlterGenerator cubePermissionAlterGenerator)
        {
            _roleAlterGenerator = roleAlterGenerator;
            _cubePermissionAlterGenerator = cubePermissionAlterGenerator;
        }

        public IEnumerable<string> GetRoleXmlas(string databaseId, ResolvedModelRole role,
            IReadOnlyList<CubeDimension> cubeDimensions)
        {
            var roleAlter = _roleAlterGenerator.Generate(databaseId, role);
            var permissionAlter = CreateDummyAlterWithTempName(databaseId, role, cubeDimensions);

            // Fixed order: index 0 holds the role alter and index 1 holds the permission alter.
            return new[]
            {
                SerializationHelper.Serialize(roleAlter),
                SerializationHelper.Serialize(permissionAlter)
            };
        }

        /// <summary>
        /// Changes the generated alter's CubePermission name in place and returns the same object.
        /// For example, a name "Reader" gets " " plus the first ten characters of the short GUID,
        /// with the maximum name length passed as AppendSuffix's limit.
        /// </summary>
        private CubePermissionAlter CreateDummyAlterWithTempName(string databaseId, ResolvedModelRole role,
            IReadOnlyList<CubeDimension> cubeDimensions)
        {
            var permissionAlter = _cubePermissionAlterGenerator.Generate(databaseId, role, cubeDimensions);
            permissionAlter.ObjectDefinition.CubePermission.Name =
                permissionAlter.ObjectDefinition.CubePermission.Name.AppendSuffix(" " +
                                                                                  Guid.NewGuid().FormatShort()
                                                                                      .Truncate(10),
                    AnalysisServices.NameCheckers.AnalysisServicesNameChecker.MaxNameLength);
            return permissionAlter;
        }
    }
}
