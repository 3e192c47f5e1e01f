/*
 * Builds a preview table for one virtual table of a configured data source. Preview lists the
 * source tables behind the virtual table, fetches the schema, works out the row limit from the
 * preview size, and then pairs the schema with rows from every source table. The rows are only
 * described here, as a deferred SelectMany. They are fetched when the table factory enumerates
 * them, still using the captured cancellation token.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class DataSourceVirtualTablePreviewer : IDataSourceVirtualTablePreviewer
{
    private readonly IDataSourceSourceTablesProvider dataSourceSourceTablesProviders;
    private readonly ISourceSchemaFetcher sourceSchemaFetcher;
    private readonly IDataSourceDataFetcher dataSourceDataFetcher;
    private readonly IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory;

    public DataSourceVirtualTablePreviewer(IDataSourceSourceTablesProvider sourceTablesProviders,
        ISourceSchemaFetcher sourceSchemaFetcher,
        IDataSourceDataFetcher dataSourceDataFetcher, 
        IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory)
    {
        dataSourceSourceTablesProviders = sourceTablesProviders;
        this.sourceSchemaFetcher = sourceSchemaFetcher;
        this.dataSourceDataFetcher = dataSourceDataFetcher;
        this.dataTableWithSourceColumnsFactory = dataTableWithSourceColumnsFactory;
    }

    public async Task<DataTableWithSourceColumns> Preview(IConfiguredDataSource dataSource, VirtualTableId virtualTableId,
        ClauseGroup<IClause> filter, SourcePreviewSize previewSize,
        IDataSourceSettingOverrides settingsOverrides, CancellationToken cancellationToken)
    {
        // A virtual table can map to several source tables, and their rows are concatenated in the
        // order of these ids.
        var sourceTableIds = await dataSourceSourceTablesProviders
            .GetAllSourceTableIds(dataSource, virtualTableId, cancellationToken)
            .ConfigureAwait(continueOnCapturedContext: false);
                
        //Fetch source schema separately as the data fetcher removes irrelevant columns from results. This allows the schema to represent number of columns expected
        var schema = await sourceSchemaFetcher.FetchSchema(settingsOverrides, 
                virtualTableId, dataSource, cancellationToken)
            .ConfigureAwait(continueOnCapturedContext: false);

        var rowCount = dataSource.PreviewSettings.NumberOfRowsToUseFor(previewSize);
        // A limit of zero skips all fetching but still returns the full schema as columns.
        // Otherwise the same rowCount is passed to each source table's fetch rather than split
        // between them: with 3 tables and a limit of 100, each call is asked for 100.
        var data = rowCount == 0 ? Enumerable.Empty<IDataRow>() : sourceTableIds
            .SelectMany(id => dataSourceDataFetcher.FetchData(dataSource, 
                    id, settingsOverrides, schema.ToRequestColumns(), filter, rowCount, Serilog.Log.Logger, 
                    cancellationToken));

        return dataTableWithSourceColumnsFactory.Create(schema, data);
    }
}
