/*
 * Refresher variant that reuses schemas the loader already holds. It runs the base refresh flow
 * with a private schema provider. For each supplier, that provider returns the loader's stored
 * schema when one is present and fetches from the source only when it is missing. The base flow's
 * cache eviction still runs for every supplier first.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class KeepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher(
    IDataSupplierSourceTableSchemaFetcher sourceTableSchemaFetcher,
    IVirtualDataSuppliersProvider virtualDataSuppliersProvider,
    ICacheInvalidator cacheInvalidator,
    IDataSupplierSourceTableSchemaToReferenceConverter converter,
    IDataSourceReferenceFactory dataSourceReferenceFactory
) : FromDataSourceTableLoaderSourceSchemaRefresher(
    virtualDataSuppliersProvider,
    cacheInvalidator,
    converter,
    dataSourceReferenceFactory,
    new KeepExistingSnapshotSchemaProvider(sourceTableSchemaFetcher))
{
    private class KeepExistingSnapshotSchemaProvider(
        IDataSupplierSourceTableSchemaFetcher sourceTableSchemaFetcher
    ) : IVirtualDataSuppliersSchemaProvider
    {
        public async Task<IEnumerable<DataSupplierSourceTableSchema>> GetDataSupplierSchemas(
            IFromDataSourceTableLoader loader,
            IEnumerable<IVirtualDataSupplier> virtualDataSuppliers,
            CancellationToken cancellationToken)
        {
            // All suppliers are looked up concurrently. Results come back in input order, and a
            // single failed fetch faults the whole call.
            return await Task.WhenAll(virtualDataSuppliers.Select(s =>
                    GetSchema(loader, s, cancellationToken)))
                .ConfigureAwait(false);
        }

        private async Task<DataSupplierSourceTableSchema> GetSchema(IFromDataSourceTableLoader loader,
            IVirtualDataSupplier dataSupplier,
            CancellationToken cancellationToken)
        {
            var schema = loader.DataSupplierSourceTablesSchemas;
            // HasSchema is checked before GetSchema so that a supplier new to the loader falls
            // through to a live fetch instead.
            return schema.HasSchema(dataSupplier.DataSource, dataSupplier.TableId)
                ? schema.GetSchema(dataSupplier.DataSource, dataSupplier.TableId)
                : await sourceTableSchemaFetcher.GetSchema(dataSupplier, loader, cancellationToken).ConfigureAwait(false);
        }
    }
}
