/*
 * Produces preview view models for a configured data source in two ways: a table chosen by its
 * virtual table id, or an ad hoc SQL expression. Both paths fetch a data table at the regular
 * preview size and pass it to the view model factory, together with the column id provider and the
 * row limit. Exceptions propagate to the caller; ErrorCatchingDataSourcePreviewGenerator wraps
 * this type and turns them into error view models.
 */
using ObmeDor.UI.DomainModel;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.UI.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Preview;

public class DataSourcePreviewGenerator : IUnsafeDataSourcePreviewGenerator
{
    private readonly IDataSourceResourceTablePreviewer dataSourceResourceTablePreviewer;
    private readonly IPreviewWithSourceSchemaResultViewModelFactory previewViewModelGenerator;
    private readonly IDataRowColumnNameIdProvider columnIdProvider;
    private readonly IDataSourceSqlPreviewGenerator dataSourceSqlPreviewGenerator;

    public DataSourcePreviewGenerator(
        IDataSourceResourceTablePreviewer dataSourceResourceTablePreviewer,
        IPreviewWithSourceSchemaResultViewModelFactory previewViewModelGenerator,
        IDataRowColumnNameIdProvider columnIdProvider,
        IDataSourceSqlPreviewGenerator dataSourceSqlPreviewGenerator)
    {
        this.dataSourceResourceTablePreviewer = dataSourceResourceTablePreviewer;
        this.previewViewModelGenerator = previewViewModelGenerator;
        this.columnIdProvider = columnIdProvider;
        this.dataSourceSqlPreviewGenerator = dataSourceSqlPreviewGenerator;
    }

    public async Task<IPreviewResultViewModel> Preview(IConfiguredDataSource dataSource, VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken)
    {
        // The fetch size is always Regular whatever rowLimit is. The limit is applied only when
        // the view model is built.
        var dataTable = await dataSourceResourceTablePreviewer.Preview(dataSource, tableId, SourcePreviewSize.Regular, cancellationToken).ConfigureAwait(false);
        return previewViewModelGenerator.CreatePreviewResultViewModel(columnIdProvider, dataTable, rowLimit);
    }
    
    public async Task<IPreviewResultViewModel> PreviewSql(IConfiguredDataSource dataSource, string sqlExpression, int rowLimit, CancellationToken cancellationToken)
    {
        // The SQL expression is passed to the SQL previewer unchanged.
        var dataTable = await dataSourceSqlPreviewGenerator.Preview(dataSource, sqlExpression, SourcePreviewSize.Regular, cancellationToken).ConfigureAwait(false);
        return previewViewModelGenerator.CreatePreviewResultViewModel(columnIdProvider, dataTable, rowLimit);
    }
}
