/*
 * Fetches current schemas for a loader's virtual data suppliers and picks one of two modes from
 * the loader's resolved data source. When that source profiles additional sources, every supplier
 * is fetched and any failure propagates. Otherwise suppliers on the loader's own source are
 * fetched first and their schemas are indexed by table id. A failed fetch for a supplier on
 * another source can then fall back to the same table's schema from the primary source.
 */
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class VirtualDataSuppliersSchemaProvider(
    ILogger logger,
    IDataSupplierSourceTableSchemaFetcher sourceTableSchemaFetcher
) : IVirtualDataSuppliersSchemaProvider
{
    public async Task<IEnumerable<DataSupplierSourceTableSchema>> GetDataSupplierSchemas(
        IFromDataSourceTableLoader loader,
        IEnumerable<IVirtualDataSupplier> virtualDataSuppliers,
        CancellationToken cancellationToken
    )
    {
        var dataSource = loader.DataSource.Resolve();
        if (dataSource.ProfileSettings.ProfileAdditionalSources)
            return await GetDataSupplierSchemasWithoutFallback(
                    loader,
                    virtualDataSuppliers,
                    cancellationToken)
                .ConfigureAwait(false);

        // ToList is needed here because the fallback path enumerates the suppliers twice, once in
        // Where and once in Except.
        return await GetDataSupplierSchemasWithSourceFallback(
                loader,
                virtualDataSuppliers.ToList(),
                dataSource,
                cancellationToken)
            .ConfigureAwait(false);
    }

    private async Task<DataSupplierSourceTableSchema[]> GetDataSupplierSchemasWithoutFallback(
        IFromDataSourceTableLoader loader,
        IEnumerable<IVirtualDataSupplier> virtualDataSuppliers,
        CancellationToken cancellationToken)
    {
        return await Task.WhenAll(virtualDataSuppliers
                    .Select(dataSupplier => GetSchema(loader, dataSupplier, cancellationToken)))
            .ConfigureAwait(false);
    }

    private async Task<IEnumerable<DataSupplierSourceTableSchema>> GetDataSupplierSchemasWithSourceFallback(
        IFromDataSourceTableLoader loader,
        IReadOnlyList<IVirtualDataSupplier> virtualDataSuppliers,
        IConfiguredDataSource fallbackSource,
        CancellationToken cancellationToken)
    {
        // These are the suppliers whose data source id equals the loader's source. Their fetch
        // failures are not caught, so they fault the whole call.
        var primarySourceSuppliers = virtualDataSuppliers
            .Where(s => s.DataSource.Id == fallbackSource.Id)
            .ToList();

        var primarySupplierSchemas = await Task.WhenAll(
            primarySourceSuppliers.Select(s
                => GetSchema(loader, s, cancellationToken)))
            .ConfigureAwait(false);

        // Keyed by table id. Two primary suppliers with the same table id would make ToDictionary
        // throw.
        var primarySourceSchemaMappings = primarySupplierSchemas.ToDictionary(
            s => s.DataSupplier.TableId,
            s => s.SourceTableSchema);

        // Except removes the primary suppliers using the suppliers' default equality, and as a set
        // operation it also drops duplicates among the rest.
        var fallbackSupplierSchemas = await Task.WhenAll(virtualDataSuppliers
                .Except(primarySourceSuppliers)
                .Select(dataSupplier => GetSchemaWithFallback(
                    loader,
                    dataSupplier,
                    primarySourceSchemaMappings,
                    cancellationToken)))
            .ConfigureAwait(false);

        // The result lists primary-source schemas first and then the others, not in the caller's
        // original order.
        return primarySupplierSchemas.Concat(fallbackSupplierSchemas);
    }

    private async Task<DataSupplierSourceTableSchema> GetSchemaWithFallback(
        IFromDataSourceTableLoader loader,
        IVirtualDataSupplier dataSupplier,
        IReadOnlyDictionary<VirtualTableId, ISourceSchema> primarySourceSchemas,
        CancellationToken cancellationToken
    )
    {
        try
        {
            return await GetSchema(loader, dataSupplier, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exceptions.DataSourceException ex)
        {
            logger.ForContext("TableId",
                    $"{dataSupplier.TableId.Schema}.{dataSupplier.TableId.Table}")
                .ForContext("DataSource", dataSupplier.DataSource.Name)
                .Warning(ex, "Failed to refresh schema");

            // The warning is logged before this check, so it appears even when the exception is
            // then rethrown. Example: sales.orders fails on another source. If the primary source
            // has sales.orders, its schema is returned paired with the failing supplier; otherwise
            // the original exception is rethrown with its stack.
            if (!primarySourceSchemas.TryGetValue(dataSupplier.TableId, out var sourceTable))
                throw;
            return new DataSupplierSourceTableSchema(
                dataSupplier,
                sourceTable);
        }
    }

    private async Task<DataSupplierSourceTableSchema> GetSchema(IFromDataSourceTableLoader loader,
        IVirtualDataSupplier dataSupplier,
        CancellationToken cancellationToken
    )
    {
        return await sourceTableSchemaFetcher
            .GetSchema(dataSupplier, loader, cancellationToken)
            .ConfigureAwait(false);
    }
}
