/*
 * Points every cube-connected resource in a batch at the model's single cube connection and saves
 * the results. Resources whose read view carries cube connections are picked out, and the mapping
 * factory builds mappings for them. Each mapping is applied to the connection found for the
 * injected model resource, and the write views are saved after each one. A warning is logged when
 * there is more than one mapping, because all of them are forced onto the same database. Finally
 * each selected resource is fetched again for write by id and saved, whether or not a connection
 * was found.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    using System.Collections.Generic;
    using System.Linq;
    using Serilog;
    using GarmeFen.Core.Persistence;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using ObmeDor.UI.Helper;
    using ObmeDor.UI.Resources;
    using Pelvazo.Query.Connections;

    public class CanMapCubeConnections : ICanMapCubeConnections
    {
        private readonly IModelCubeConnectionInfoProvider cubeConnectionInfoProvider;
        private readonly ICubeMappingSetFactory cubeMappingSetFactory;
        private readonly ILogger logger;
        private readonly IUserResourceService resourceService;
        private readonly IResourceRepository resourceRepository;
        private readonly IModelResource modelResource;

        public CanMapCubeConnections(
            IModelCubeConnectionInfoProvider cubeConnectionInfoProvider,
            ICubeMappingSetFactory cubeMappingSetFactory,
            ILogger logger,
            IUserResourceService resourceService,
            IResourceRepository resourceRepository,
            IModelResource modelResource)
        {
            this.cubeConnectionInfoProvider = cubeConnectionInfoProvider;
            this.cubeMappingSetFactory = cubeMappingSetFactory;
            this.logger = logger;
            this.resourceService = resourceService;
            this.resourceRepository = resourceRepository;
            this.modelResource = modelResource;
        }

        public void MapCubeConnectionsAndSave(IEnumerable<IResourceReference> resources)
        {
            // Maybe wraps the provider's answer so the Do callbacks below run only when a
            // connection is present. With none, no mapping happens, but the final save loop still
            // runs.
            var cubeConnectionInfo = this.cubeConnectionInfoProvider.GetCubeConnection(this.modelResource).Maybe();
            // ToList fixes the selection once, so the mapping, saving and re-saving loops all see
            // the same resources.
            var resourcesWithCubeConnections = resources.Where(r => r.ResourceForRead is IHasCubeConnections).ToList();
            var mappingSet = this.cubeMappingSetFactory.CreateCubeMappings(resourcesWithCubeConnections).ToList();

            // Two or more mappings trigger the warning; for example, three mappings are all mapped
            // to the one DatabaseName logged here.
            if (mappingSet.CountGreaterThan(1))
            {
                cubeConnectionInfo.Do(c =>
                    this.logger.Warning(
                        "The pre-packaged analytics were associated with more than 1 cube connection, they are all being mapped to {DatabaseName}",
                        c.DatabaseName));
            }

            cubeConnectionInfo.Do(c =>
            {
                mappingSet.ForEach(mapping =>
                {
                    mapping.Map(c);
                    // This runs once per mapping, so with two mappings every selected resource's
                    // write view is saved twice.
                    resourcesWithCubeConnections.Select(r => r.ResourceForWrite).ForEach(resource => this.resourceRepository.SystemSave(resource));
                });
            });

            resourcesWithCubeConnections.ForEach(r =>
            {
                // Re-reads by id instead of reusing ResourceForWrite, and saves the copy the
                // resource service returns.
                var resource = this.resourceService.GetForWrite<Resource>(r.Id);
                this.resourceRepository.SystemSave(resource);
            });
        }
    }
}
