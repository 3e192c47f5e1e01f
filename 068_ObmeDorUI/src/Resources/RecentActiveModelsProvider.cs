/*
 * Collects the published models from every organization that were processed within the last month,
 * each with the enabled data sources of its source model, sorted by model name. Control runs from
 * SafeFetchRecentActiveModels through one resource search per organization to a per-resource
 * activity check. For each kept model, a child dependency scope is built to resolve its
 * data-source provider. Failures are logged as warnings and replaced by empty results at three
 * levels: the whole fetch, each organization's search, and each model's data-source lookup.
 */
using GalveDor.Core.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Licensing;
using ObmeDor.UI.Helper;
using Pelvazo.Time;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources;

//Provides information about active models
public class RecentActiveModelsProvider : IRecentActiveModelsProvider
{
    private readonly IClock clock;
    private readonly IPersistenceManager persistenceManager;
    /// <summary>
    /// Parent of the short-lived per-model scopes that GetDataSources creates.
    /// </summary>
    private readonly ILifetimeScope parentScope;
    private readonly ILogger logger;

    public RecentActiveModelsProvider(IClock clock, IPersistenceManager persistenceManager, ILifetimeScope parentScope,
        ILogger logger)
    {
        this.clock = clock;
        this.persistenceManager = persistenceManager;
        this.parentScope = parentScope;
        this.logger = logger;
    }

    public RecentActiveModelInformation[] SafeFetchRecentActiveModels()
    {
        try
        {
            // Taken once, so every organization is judged against the same cutoff.
            var lastPeriodStart = LastPeriodStart();
            // Results from all organizations are flattened and sorted by name. Any exception
            // raised while this runs, including during ToArray, yields an empty array.
            return persistenceManager.AllOrganizations.SelectMany(organization =>
                RecentPublishedModels(organization, lastPeriodStart)).OrderBy(i => i.Name).ToArray();
        }
        catch (Exception e)
        {
            logger.Warning(e, "Error getting recent active models information");
            return Array.Empty<RecentActiveModelInformation>();
        }
    }

    private IEnumerable<RecentActiveModelInformation> RecentPublishedModels(Organization organization,
        DateTime lastPeriodStart)
    {
        logger.Information("Getting all recent active models for {Organization}", organization.Name.DefaultCultureValue);
        try
        {
            // The filter asks only for published models, and OfType drops any other result.
            // NotNull removes the resources that the per-resource check rejected.
            return persistenceManager.SearchAllResources(organization.Id, PersistenceLogLevel.Information,
                    new ISearchFilter[] { new ResourceTypeFilter(new[] { typeof(PublishedModelResource) }) })
                .OfType<PublishedModelResource>()
                .Select(resource => RecentActiveModelInformation(resource, lastPeriodStart))
                .NotNull();
        }
        catch (Exception e)
        {
            logger.Warning(e, "Failed to get recent active models for {Organization}",
                organization.Name.DefaultCultureValue);
            return Enumerable.Empty<RecentActiveModelInformation>();
        }
    }

    private RecentActiveModelInformation? RecentActiveModelInformation(
        PublishedModelResource resource,
        DateTime lastPeriodStart)
    {
        // Returns null unless the model is active and its source is a ModelResource. The &&
        // short-circuits, so inactive models skip the GetResource lookup.
        if (!(IsActive(resource.LastProcessed, lastPeriodStart) &&
              persistenceManager.GetResource(resource.SourceId) is ModelResource model))
            return null;

        // LastProcessed cannot be null here, because IsActive returns false for a null value.
        return new RecentActiveModelInformation
        {
            LastProcessedTime = resource.LastProcessed!.Value,
            Name = resource.Name!.DefaultCultureValue,
            DataSources = GetDataSources(model),
        };
    }

    /// <summary>
    /// Reads the clock at call time to get the cutoff.
    /// </summary>
    public bool IsActive(DateTime? lastProcessed)
    {
        return IsActive(lastProcessed, LastPeriodStart());
    }

    /// <summary>
    /// This is a lifted comparison, so a null lastProcessed is never active.
    /// </summary>
    private static bool IsActive(DateTime? lastProcessed, DateTime lastPeriodStart) =>
        lastProcessed >= lastPeriodStart;

    /// <summary>
    /// Goes back one calendar month. AddMonths clamps to the last valid day, so a day-31 "now" maps
    /// to the end of a shorter month.
    /// </summary>
    private DateTime LastPeriodStart() => clock.UtcNow.AddMonths(-1);

    /// <summary>
    /// The scope is disposed on leaving the try block. Disabled data sources are dropped and the
    /// rest are sorted by package id. A resolve or cast failure gives the model no data sources
    /// instead of failing the whole fetch.
    /// </summary>
    private DataSourceInformation[] GetDataSources(ModelResource resource)
    {
        try
        {
            using var scope = parentScope
                .BeginLifetimeScope(builder => Configure(builder, resource));
            var provider = scope.Resolve<IModelSubResourcePropertiesProvider>();
            return provider.DataSources.Select(DataSourceInformation).NotNull().OrderBy(information => information.Type)
                .ToArray();
        }
        catch (Exception e)
        {
            logger.Warning(e, "Failed to get data sources for model resource {ResourceName} ({ResourceId})",
                resource.Name!.DefaultCultureValue, resource.Id);
            return Array.Empty<DataSourceInformation>();
        }
    }

    private static DataSourceInformation? DataSourceInformation(ResourceProperties ds)
    {
        // Any other extended-properties type throws InvalidCastException, which GetDataSources
        // catches.
        var extendedProperties = (DataSourceResourceProperties)ds.ExtendedProperties.Value;
        if (extendedProperties.UserDisabled)
            return null;

        // UsesGateway is true only when DataGatewayId is neither null nor the default value.
        return new DataSourceInformation
        {
            Name = ds.Name.DefaultCultureValue,
            Type = extendedProperties.PackageId,
            UsesGateway = !extendedProperties.DataGatewayId.IsNullOrDefault()
        };
    }

    /// <summary>
    /// These registrations exist only in the child scope, so each model gets its own provider bound
    /// to its own ModelResource.
    /// </summary>
    private static void Configure(ContainerBuilder builder, ModelResource resource)
    {
        builder.RegisterInstance(new ModelResourceModelResourceProvider(resource)).As<IModelResourceProvider>();
        builder.RegisterType<ModelSubResourcePropertiesProvider>().As<IModelSubResourcePropertiesProvider>();
    }
}
