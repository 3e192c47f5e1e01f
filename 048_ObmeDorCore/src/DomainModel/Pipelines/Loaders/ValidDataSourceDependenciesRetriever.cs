/*
 * Lists the configured data sources a loader depends on, leaving out references that cannot be
 * resolved. A table loader yields its own data source and then the data source of each of its
 * virtual data suppliers, with repeats removed. A query loader yields its one data source, and any
 * other loader kind yields none.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new [] { typeof(IValidDataSourceDependenciesRetriever) })]
    public class ValidDataSourceDependenciesRetriever : IValidDataSourceDependenciesRetriever
    {
        private IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;

        public ValidDataSourceDependenciesRetriever(IVirtualDataSuppliersProvider dataSuppliersProvider)
        {
            _virtualDataSuppliersProvider = dataSuppliersProvider;
        }

        public IEnumerable<IConfiguredDataSource> GetDataSources(ILoader loader)
        {
            return loader.Match(
                (dataSourceTableLoader) => GetValidDataSources(dataSourceTableLoader).Distinct(),
                (dataSourceQueryLoader) =>
                {
                    // An invalid reference gives an empty sequence, not an error.
                    if (!dataSourceQueryLoader.DataSource.IsValid) return Enumerable.Empty<IConfiguredDataSource>();
                    var configuredDataSources =
                        dataSourceQueryLoader.DataSource.Resolve().ToEnumerable();
                    return configuredDataSources;
                },
                (dateSettingsLoader) => Enumerable.Empty<IConfiguredDataSource>(),
                (dataEntryLoader) => Enumerable.Empty<IConfiguredDataSource>(),
                pipelineLoader => Enumerable.Empty<IConfiguredDataSource>(),
                (warehouseQueryLoader) => Enumerable.Empty<IConfiguredDataSource>()
            );
        }

        // An iterator, so nothing is resolved until the result is enumerated, and each new
        // enumeration resolves the references again.
        private IEnumerable<IConfiguredDataSource> GetValidDataSources(IFromDataSourceTableLoader loader)
        {
            if (!loader.DataSource.IsValid)
            {
                // Stopping here means the virtual suppliers are not consulted either, so an
                // invalid parent yields nothing at all.
                yield break;
            }
            
            var parent = loader.DataSource.Resolve();
            // The parent comes first, so after Distinct it keeps its place ahead of any child with
            // the same source.
            yield return parent;
            
            foreach (var child in _virtualDataSuppliersProvider.GetVirtualDataSuppliers(loader).Select(ds => ds.DataSource))
            {
                yield return child;
            }
        }
    }
}
