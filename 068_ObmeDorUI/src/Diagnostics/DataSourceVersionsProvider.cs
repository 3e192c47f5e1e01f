/*
 * Builds a map from data source package id to package version for a diagnostics package. Get walks
 * every organization's data source resources and keeps one entry per package id. It asks the local
 * metadata provider for each package's name and metadata through GetPackageWithMetadata, then
 * flattens the results into a string dictionary keyed by the name's id. Any exception on that path
 * is logged as a warning and answered with an empty dictionary, so diagnostics gathering goes on
 * without version data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Diagnostics;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.Diagnostics
{
    /// <summary>
    /// Registered per dependency, so each resolution gets a new instance; it keeps only the
    /// injected services and holds no state between calls.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IDataSourceVersionsProvider) })]
    public class DataSourceVersionsProvider : IDataSourceVersionsProvider
    {
        private readonly ILocalDataSourceMetadataProvider localDataSourceMetadataProvider;
        private readonly IResourceProvider resourceProvider;
        private readonly IOrganizations organizations;
        private readonly ILogger logger;

        public DataSourceVersionsProvider(
            ILocalDataSourceMetadataProvider localDataSourceMetadataProvider,
            IResourceProvider resourceProvider,
            IOrganizations organizations,
            ILogger logger)
        {
            this.localDataSourceMetadataProvider = localDataSourceMetadataProvider;
            this.resourceProvider = resourceProvider;
            this.organizations = organizations;
            this.logger = logger;
        }

        public async Task<IReadOnlyDictionary<string, string>> Get(CancellationToken cancellationToken)
        {
            try
            {
                // ExtendedProperties.Value is cast to DataSourceResourceProperties, so a resource
                // carrying any other property type throws and ends in the catch. DistinctBy keeps
                // one resource per PackageId, so a package shared by several organizations is
                // looked up only once.
                return (await (organizations.AllOrganizations
                            .SelectMany(organization => resourceProvider.SearchAllResourceProperties(
                                organization.TypedId,
                                new CachedResourceTypeFilter<DataSourceResource>()))
                            .Select(ds => (DataSourceResourceProperties)ds.ExtendedProperties.Value)
                            .DistinctBy(ds => ds.PackageId)
                            .Traverse(ds => GetPackageWithMetadata(ds.PackageId, cancellationToken))
                            .ConfigureAwait(false)))
                        .Flatten()
                        .ToDictionarySafe(d => d.Name.Id.ToString(), d => d.Name.Version.ToString());
            }
            catch (Exception e)
            {
                // The catch takes every Exception, so an OperationCanceledException raised through
                // the token also ends here and yields an empty map instead of propagating.
                logger.Warning(e, "Failed to get data source versions information for diagnostics package");
                return new Dictionary<string, string>();
            }
        }

        private async Task<IEnumerable<DataSourcePackageNameWithMetadata>> GetPackageWithMetadata(string packageId, CancellationToken cancellationToken)
        {
            // The raw id string is wrapped in DataSourcePackageId. The returned sequence may hold
            // any number of entries, and Get flattens them together.
            var maybePackageMetadata = await localDataSourceMetadataProvider
                .GetPackageWithMetadata(new DataSourcePackageId(packageId), cancellationToken)
                .ConfigureAwait(false);
            return maybePackageMetadata;
        }
    }
}
