/*
 * Refreshes a loader's recorded source table schemas. It lists the loader's virtual data
 * suppliers, evicts each one's cached table, and fetches fresh schemas through the injected schema
 * provider. It then converts each schema to reference state and stores the set on the loader.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[InstancePerDependency]
public class FromDataSourceTableLoaderSourceSchemaRefresher(
    IVirtualDataSuppliersProvider virtualDataSuppliersProvider,
    ICacheInvalidator cacheInvalidator,
    IDataSupplierSourceTableSchemaToReferenceConverter converter,
    IDataSourceReferenceFactory dataSourceReferenceFactory,
    IVirtualDataSuppliersSchemaProvider virtualDataSuppliersSchemaProvider
) : IFromDataSourceTableLoaderSourceSchemaRefresher
    {
    public async Task RefreshSourceSchema(IFromDataSourceTableLoader loader,
        CancellationToken cancellationToken)
    {
        try
        {
            // Materialized once so that the same supplier list feeds both the eviction pass and
            // the schema fetch.
            var virtualDataSuppliers = virtualDataSuppliersProvider
                .GetVirtualDataSuppliers(loader)
                .ToList();
            // Make sure to evict any cached tables first.
            // We want to re-fetch the schemas now so we can record the new structure.
            virtualDataSuppliers.ForEach(ds => { cacheInvalidator.InvalidateTable(ds.DataSource, ds.TableId); });

            var sourceTableSchemas = await virtualDataSuppliersSchemaProvider
                .GetDataSupplierSchemas(loader, virtualDataSuppliers, cancellationToken)
                .ConfigureAwait(false);

            // The store step passes CancellationToken.None, so once the schemas are fetched the
            // caller's token no longer applies.
            loader.SetSourceTableSchemas(new DataSupplierReferenceSourceTableSchemas(
                    new DataSupplierReferenceSourceTableSchemaStates(sourceTableSchemas
                        .Select(converter.Convert)
                        .ToList()),
                    dataSourceReferenceFactory),
                CancellationToken.None);
        }
        catch (Exceptions.DataSourceException exception)
        {
            // Data source failures reach callers as RefreshSourceSchemaException, with the
            // original kept as the inner exception; exceptions of other types pass through
            // unwrapped.
            throw new RefreshSourceSchemaException(exception.Message, exception);
        }
    }
}
