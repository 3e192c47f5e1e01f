/*
 * Counts data sources whose package metadata marks them as countable, either from a supplied list
 * of resources or from the data sources of all active models. Metadata is looked up per package id
 * through a decaying cache with a 15 minute duration, and is loaded from either the
 * latest-metadata provider or the local metadata provider. The licensing switch decides which
 * metadata field makes a package countable. Lookup failures are logged and treated as not
 * countable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using NodaTime;
using Serilog;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Resources;
using Pelvazo.Caching;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

[SingleInstance(As = [typeof(IDataSourceCountProvider)])]
public class DataSourceCountProvider : IDataSourceCountProvider
{
    private readonly IActiveModelsProvider activeModelsProvider;
    private readonly ILogger logger;
    private readonly IDecayingCache decayingCache;
    private readonly ILocalDataSourceMetadataProvider localDataSourceMetadataProvider;

    public DataSourceCountProvider(
        IActiveModelsProvider activeModelsProvider,
        ILogger logger,
        IDecayingCache decayingCache,
        ILocalDataSourceMetadataProvider localDataSourceMetadataProvider
    )
    {
        this.activeModelsProvider = activeModelsProvider;
        this.logger = logger;
        this.decayingCache = decayingCache;
        this.localDataSourceMetadataProvider = localDataSourceMetadataProvider;
    }

    /// <summary>
    /// Resources whose extended properties are not DataSourceResourceProperties are skipped. The
    /// rest are counted one by one, so two resources with the same package add two.
    /// </summary>
    public int CountDataSources(IReadOnlyList<ResourceProperties> dataSources) =>
        dataSources.Count(ds =>
            ds.ExtendedProperties.Value is DataSourceResourceProperties properties
            && ShouldCount(new(properties.PackageId), CancellationToken.None)
        );

    /// <summary>
    /// Grouping by package id means ShouldCount runs once per package, and Flatten then counts
    /// every data source in the groups that are kept. For example, three sources of package A and
    /// one of package B give 3 when only A is countable. The switch value is passed to the fetch
    /// negated.
    /// </summary>
    public int CountActiveDataSources() =>
        activeModelsProvider
            .SafeFetchActiveModels(!ModellerSwitch.SimplerDataSourceLicensing.Enabled)
            .SelectMany(m => m.DataSources)
            .GroupBy(d => new DataSourcePackageId(d.Type))
            .Where(g => ShouldCount(g.Key, CancellationToken.None))
            .Flatten()
            .Count();

    private bool ShouldCount(
        DataSourcePackageId dataSourcePackageId,
        CancellationToken cancellationToken
    )
    {
        try
        {
            // With the switch on, a package counts when metadata exists and its license level is
            // anything other than Unknown. With the switch off, it counts when metadata exists and
            // Unlicensed is false. Missing metadata gives false in both cases.
            return ModellerSwitch.SimplerDataSourceLicensing.Enabled
                ? DataSourceMetadata(dataSourcePackageId, cancellationToken)?.LicenseLevel
                    is { } licenseLevel
                    and not Pelvazo.DataSource.Api.Metadata.Model.LicenseLevel.Unknown
                : DataSourceMetadata(dataSourcePackageId, cancellationToken)
                    is { Unlicensed: false };
        }
        catch (Exception ex)
        {
            logger.Warning(
                ex,
                "Error getting data source metadata for {DataSourcePackageId}",
                dataSourcePackageId
            );
            return false;
        }
    }

    /// <summary>
    /// The cache key embeds the package id, so each package has its own cache entry.
    /// </summary>
    private Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel? DataSourceMetadata(
        DataSourcePackageId dataSourcePackageId,
        CancellationToken cancellationToken
    ) =>
        decayingCache.GetOrAdd<ILatestDataSourceMetadataProvider, Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel?>(
            $"dataSourceMetadata:{dataSourcePackageId}",
            CacheDependencies.ExternalServices,
            p => LatestMetadata(p, dataSourcePackageId, cancellationToken),
            _ => LocalMetadata(dataSourcePackageId, cancellationToken),
            Duration.FromMinutes(15)
        );

    /// <summary>
    /// Blocks on the async call so that the cache loader stays synchronous.
    /// </summary>
    private static Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel? LatestMetadata(
        ILatestDataSourceMetadataProvider metadataProvider,
        DataSourcePackageId dataSourcePackageId,
        CancellationToken cancellationToken
    ) =>
        metadataProvider.GetMetadataAsync(dataSourcePackageId, cancellationToken).GetAwaiter().GetResult();

    /// <summary>
    /// Takes the metadata from the local package result, or null when there is none.
    /// </summary>
    private Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel? LocalMetadata(
        DataSourcePackageId dataSourcePackageId,
        CancellationToken cancellationToken
    ) =>
        localDataSourceMetadataProvider
            .GetPackageWithMetadata(dataSourcePackageId, cancellationToken)
            .GetAwaiter()
            .GetResult()
            .Select(r => r.Metadata)
            .OrNull();
}
