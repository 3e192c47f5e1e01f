/*
 * Counts licensed data sources by checking package metadata from the local metadata provider. One
 * method counts a given list and skips entries whose extended properties are not data source
 * properties. The other counts data sources across all active models. It groups them by package
 * type, so each type is checked once, yet every data source in a licensed group still counts.
 * Lookup failures are logged and that package is left out.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalveDor.Core.Licensing;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(ILicensedDataSourceCountProvider) })]
    public class LicensedDataSourceCountProvider : ILicensedDataSourceCountProvider
    {
        private readonly IActiveModelsProvider activeModelsProvider;
        private readonly ILocalDataSourceMetadataProvider localDataSourceMetadataProvider;
        private readonly ILogger logger;

        public LicensedDataSourceCountProvider(IActiveModelsProvider activeModelsProvider, ILocalDataSourceMetadataProvider localDataSourceMetadataProvider, ILogger logger)
        {
            this.activeModelsProvider = activeModelsProvider;
            this.localDataSourceMetadataProvider = localDataSourceMetadataProvider;
            this.logger = logger;
        }

        public int GetLicensedDataSourceCount(IReadOnlyList<ResourceProperties> dataSources)
        {
            return dataSources.Count(ds => ds.ExtendedProperties.Value is DataSourceResourceProperties dataSourceProps && ShouldCount(new DataSourcePackageId(dataSourceProps.PackageId), CancellationToken.None));
        }

        public int GetTotalLicensedDataSourceCount()
        {
            // Example: three data sources of type A and one of type B, with only A licensed, give
            // 3. Grouping means A's metadata is fetched once instead of three times.
            return activeModelsProvider.SafeFetchActiveModels(!ModellerSwitch.SimplerDataSourceCounting.Enabled)
                .SelectMany(m => m.DataSources)
                .GroupBy(d => new DataSourcePackageId(d.Type))
                .Where(g => ShouldCount(g.Key, CancellationToken.None))
                .Flatten()
                .Count();
        }

        // A switch picks the rule. Without simpler licensing, a package counts when metadata
        // exists and is not flagged unlicensed. With it, a license level must exist and not be
        // Unlicensed. Missing metadata means not counted either way, and any exception is logged
        // and treated as unlicensed.
        private bool ShouldCount(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            try
            {
                if (!ModellerSwitch.SimplerDataSourceLicensing.Enabled)
                {
                    var model = DataSourceMetadata(dataSourcePackageId, cancellationToken);
                    return model is { Unlicensed: false };
                }

                var licenseLevel = DataSourceMetadata(dataSourcePackageId, cancellationToken)?.LicenseLevel;
                return licenseLevel is not null and not LicenseLevel.Unlicensed;
            }
            catch (Exception e)
            {
                logger.Warning(e, "Error getting data source metadata for {DataSourcePackageId}", dataSourcePackageId);
                return false;
            }
        }

        // Blocks on the asynchronous lookup. It returns the found package's metadata, or null when
        // no package is found.
        private IDataSourceMetadataModel DataSourceMetadata(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            return localDataSourceMetadataProvider.GetPackageWithMetadata(dataSourcePackageId, cancellationToken)
                .GetAwaiter()
                .GetResult()
                .Select(r => r.Metadata)
                .OrNull();
        }
    }
}
