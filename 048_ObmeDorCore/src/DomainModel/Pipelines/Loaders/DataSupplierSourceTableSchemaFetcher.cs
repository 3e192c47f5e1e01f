/*
 * Fetches the column schema of a virtual data supplier's table, applying the loader's data source
 * setting overrides. It pairs that schema with a new VirtualDataSupplier built from the same data
 * source and table id.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class DataSupplierSourceTableSchemaFetcher : IDataSupplierSourceTableSchemaFetcher
{
    public DataSupplierSourceTableSchemaFetcher(ISourceSchemaFetcher sourceSchemaFetcher)
    {
        this.sourceSchemaFetcher = sourceSchemaFetcher;
    }

    public async Task<DataSupplierSourceTableSchema> GetSchema(IVirtualDataSupplier dataSupplier, IFromDataSourceTableLoader loader, CancellationToken cancellationToken)
    {
        // Only the loader's overrides are read from the loader; the table id and data source come
        // from the supplier.
        var columns = await sourceSchemaFetcher.FetchSchema(loader.DataSourceSettingsOverrides, dataSupplier.TableId, dataSupplier.DataSource, cancellationToken).ConfigureAwait(false);

        return new DataSupplierSourceTableSchema(new VirtualDataSupplier(dataSupplier.DataSource, dataSupplier.TableId), new SourceSchema(columns));
    }

    private readonly ISourceSchemaFetcher sourceSchemaFetcher;
}
