/*
 * Warms the query cube objects cache for every analytics resource across all organizations.
 * Refresh walks each organization, collects resources whose type derives from IQueryPartContainer,
 * and hands them one at a time to TryPopulateCache, which asks the cache to return or recalculate
 * their entry. Success and failure counts feed a single timed summary log. Errors for a single
 * resource are logged and counted rather than ending the run.
 */
using System.Linq;
using System.Threading.Tasks;

using Autofac.AttributeExtensions;

using Serilog;

using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Logging;
using Pelvazo.Query;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Registered under the interface, with a new instance created for each resolution.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IAllAnalyticsQueryCubeObjectsRefresher) })]
    public class AllAnalyticsQueryCubeObjectsRefresher : IAllAnalyticsQueryCubeObjectsRefresher
    {
        private readonly IInsecureResourceService resourceService;
        private readonly IOrganizations organizations;
        private readonly IQueryCubeObjectsCache queryCubeObjectsCache;
        private readonly ILogger logger;

        public AllAnalyticsQueryCubeObjectsRefresher(IInsecureResourceService resourceService,
            IOrganizations organizations,
            IQueryCubeObjectsCache queryCubeObjectsCache,
            ILogger logger)
        {
            this.resourceService = resourceService;
            this.organizations = organizations;
            this.queryCubeObjectsCache = queryCubeObjectsCache;
            this.logger = logger;
        }

        public async Task Refresh()
        {
            var refreshedResources = 0;
            var failedResources = 0;

            // The lambda captures the two counters as variables, so whenever it runs it reads
            // their current values, not the zeros present when the scope opens.
            using (logger.WithTiming(l =>
                l.Information(
                    "Refreshing all analytics query cube objects: {RefreshedResources} refreshed, {FailedResources} failed",
                    refreshedResources, failedResources)))
            {
                foreach (var organization in organizations.AllOrganizations)
                {
                    // ToList fixes this organization's resource list before any awaiting begins.
                    var resources = resourceService
                        .SearchAllResourceProperties(organization.TypedId,
                            new DerivedResourceTypesFilter<IQueryPartContainer>())
                        .ToList();

                    foreach (var resource in resources)
                    {
                        // Each resource is awaited before the next starts, so only one cache
                        // recalculation runs at a time.
                        if (await TryPopulateCache(resource).ConfigureAwait(false))
                        {
                            refreshedResources++;
                        }
                        else
                        {
                            failedResources++;
                        }
                    }
                }
            }
        }

        private async Task<bool> TryPopulateCache(ResourceProperties resourceProperties)
        {
            try
            {
                await queryCubeObjectsCache.GetCachedOrRecalculate(resourceProperties).ConfigureAwait(false);
                return true;
            }
            catch (System.Exception e)
            {
                // Any exception is swallowed here, so one bad resource only adds to the failure
                // count. The warning carries its type and id to identify it.
                logger
                    .ForContext("ResourceType", resourceProperties.ResourceType)
                    .ForContext("ResourceId", resourceProperties.Id)
                    .Warning(e, "Failed to refresh query cube objects for analytics resource: {ResourceName}", resourceProperties.Name);
                return false;
            }
        }
    }
}
