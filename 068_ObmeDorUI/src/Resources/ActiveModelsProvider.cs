/*
 * Collects published model resources from every organization, optionally only those processed
 * within the last month, and returns them sorted by name along with their enabled data sources.
 * SafeFetchActiveModels computes one cutoff from the clock and asks PublishedModels for each
 * organization. ActiveModelInformation filters each model and builds its entry, and GetDataSources
 * resolves the model's sub-resource data sources. Errors are caught and logged as warnings at
 * three levels: the whole fetch, each organization's search call, and each model's data sources.
 * Each catch returns an empty array. Because the per-organization sequences are lazy, errors
 * raised while they are enumerated reach the outer catch instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Helper;
using Pelvazo.Time;
using Pelvazo.Utilities;
using GalveDor.Core.Licensing;
using ResourceProperties = GarmeFen.Core.Resources.ResourceProperties;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Registered as a single shared instance behind IActiveModelsProvider.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IActiveModelsProvider) })]
    public class ActiveModelsProvider : IActiveModelsProvider
    {
        private readonly IClock clock;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IOrganizations organizations;
        private readonly IPublishedModelSubResourcePropertiesProviderFactory subResourcePropertiesProviderFactory;
        private readonly ILogger logger;

        public ActiveModelsProvider(IClock clock,
                                    IInsecureResourceService insecureResourceService,
                                    IOrganizations organizations,
                                    IPublishedModelSubResourcePropertiesProviderFactory subResourcePropertiesProviderFactory,
                                    ILogger logger)
        {
            this.clock = clock;
            this.insecureResourceService = insecureResourceService;
            this.organizations = organizations;
            this.subResourcePropertiesProviderFactory = subResourcePropertiesProviderFactory;
            this.logger = logger;
        }

        // With recentOnly false, every published model is returned whatever its LastProcessed
        // value, including models that were never processed.
        public RecentActiveModelInformation[] SafeFetchActiveModels(bool recentOnly)
        {
            try
            {
                // Computed once, so every organization and model is compared against the same
                // instant.
                var lastPeriodStart = LastPeriodStart();
                // ToArray forces the lazy per-organization sequences here, inside this try. An
                // error thrown during that enumeration therefore discards the results from all
                // organizations.
                return organizations.AllOrganizations
                                    .SelectMany(organization => PublishedModels(organization, lastPeriodStart, recentOnly))
                                    .OrderBy(i => i.Name)
                                    .ToArray();
            }
            catch (Exception e)
            {
                logger.Warning(e, "Error getting recent active models information");
                return Array.Empty<RecentActiveModelInformation>();
            }
        }

        private IEnumerable<RecentActiveModelInformation> PublishedModels(Organization organization, DateTime lastPeriodStart, bool recentOnly)
        {
            logger.Information("Getting all recent active models for {Organization}", organization.Name.DefaultCultureValue);

            try
            {
                // The returned sequence is lazy: only errors thrown by the SearchAllResources call
                // itself are caught below. NotNull drops the models that ActiveModelInformation
                // filtered out.
                return insecureResourceService.SearchAllResources(organization.TypedId, new ResourceTypeFilter(new[] { typeof(PublishedModelResource) }))
                                              .OfType<PublishedModelResource>()
                                              .Select(resource => ActiveModelInformation(resource, lastPeriodStart, recentOnly))
                                              .NotNull();
            }
            catch (Exception e)
            {
                logger.Warning(e, "Failed to get recent active models for {Organization}", organization.Name.DefaultCultureValue);
                return Array.Empty<RecentActiveModelInformation>();
            }
        }

        private RecentActiveModelInformation ActiveModelInformation(PublishedModelResource resource, DateTime lastPeriodStart, bool recentOnly)
        {
            bool active = IsActive(resource.LastProcessed, lastPeriodStart, recentOnly);
            if (!active)
            {
                return null;
            }

            // When recentOnly is false, LastProcessed can be null, and GetValueOrDefault then
            // yields DateTime's default value instead of throwing.
            return new RecentActiveModelInformation
            {
#pragma warning disable CS8629 // ok
                LastProcessedTime = resource.LastProcessed.GetValueOrDefault(),
#pragma warning restore CS8629
                Name = resource.Name.DefaultCultureValue,
                DataSources = GetDataSources(resource),
            };
        }

        private static bool IsActive(DateTime? lastProcessed, DateTime lastPeriodStart, bool recentOnly)
        {
            // Example: with recentOnly true, a model with a null LastProcessed is inactive, and
            // one processed exactly at the cutoff is active. With recentOnly false, the result is
            // true without looking at the date.
            return !recentOnly || (lastProcessed is { } lastProcessedPeriodStart && lastProcessedPeriodStart >= lastPeriodStart);
        }

        private DateTime LastPeriodStart()
        {
            // The cutoff is one calendar month before the current UTC time. AddMonths moves the
            // day to the end of a shorter month when needed.
            return clock.UtcNow.AddMonths(-1);
        }

        private DataSourceInformation[] GetDataSources(PublishedModelResource resource)
        {
            try
            {
                var subResourceProvider = subResourcePropertiesProviderFactory.SubResourcePropertiesProvider(insecureResourceService, resource);
                var dataSources = subResourceProvider.DataSources;

                // Data sources disabled by the user come back as null and are removed. The rest
                // are ordered by package id.
                return dataSources.Select(DataSourceInformation)
                                  .NotNull()
                                  .OrderBy(information => information.Type)
                                  .ToArray();
            }
            catch (Exception e)
            {
                logger.Warning(e, "Failed to get data sources for model resource {ResourceName} ({ResourceId})", resource.Name.DefaultCultureValue, resource.Id);
                return Array.Empty<DataSourceInformation>();
            }
        }

        private static DataSourceInformation DataSourceInformation(ResourceProperties ds)
        {
            // The cast throws if the extended properties are not data source properties.
            // GetDataSources catches that and returns no data sources for the whole model.
            var extendedProperties = (DataSourceResourceProperties)ds.ExtendedProperties.Value;
            if (extendedProperties.UserDisabled)
            {
                return null;
            }

            // UsesGateway is true whenever a data gateway id is set to a non-default value.
            return new DataSourceInformation { Name = ds.Name.DefaultCultureValue, Type = extendedProperties.PackageId, UsesGateway = !extendedProperties.DataGatewayId.IsNullOrDefault() };
        }

    }
}
