/*
 * Builds cube connection info. It uses a configured cube resource when the cube identifier is a
 * Guid that resolves to one, and otherwise passes the raw identifier through unchanged. A static
 * helper builds the factory around the current user's resource service, for callers that don't get
 * it through dependency injection.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeConfiguration;
using GarmeFen.Resources.DataSources;
using Pelvazo.Olap;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Olap
{
    [InstancePerDependency(As = new[] { typeof(ICubeConnectionInfoFactory) })]
    public class CubeConnectionInfoFactory : ICubeConnectionInfoFactory
    {
        private readonly IUserResourceService resourceService;

        public CubeConnectionInfoFactory(IUserResourceService resourceService)
        {
            this.resourceService = resourceService;
        }

        public ICubeConnectionInfo CreateCubeConnectionInfo(IServerConnectionInfo serverConnectionInfo,
            string databaseName, string cubeId)
        {
            // Null here covers both a non-Guid identifier and a Guid whose resource is missing or
            // isn't a ConfiguredCube.
            ConfiguredCube? cube = GetConfiguredCube(cubeId);
            if (cube is not null)
            {
                return new CubeConnectionInfo(serverConnectionInfo, databaseName, cube);
            }
            return new CubeConnectionInfo(serverConnectionInfo, databaseName, cubeId);
        }

        private ConfiguredCube? GetConfiguredCube(string cubeName)
        {
            // Plain cube names that don't parse as a Guid never reach the resource service.
            if (Guid.TryParse(cubeName, out Guid cubeId))
            {
                return resourceService.GetResourceForRead(cubeId) as ConfiguredCube;
            }
            return null;
        }

        public static ICubeConnectionInfo CreateStatically(IServerConnectionInfo serverConnectionInfo,
            string databaseName, string cubeId)
        {
            return new CubeConnectionInfoFactory(CurrentUserResourceService.Static)
                .CreateCubeConnectionInfo(serverConnectionInfo, databaseName, cubeId);
        }
    }
}
