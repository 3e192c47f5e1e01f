using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.Models.Preview
{
    /// <summary>
    /// Previews a SQL expression typed on the data source page (written from its caller, DataSourcePreviewGenerator,
    /// and its sibling FromDataSourceQueryLoaderPreviewer): the columns come from the query's own result schema and the
    /// rows from the data source, limited to the source's preview row count, with no filter and no pipeline parameters.
    /// A zero row count or a disabled source gives the columns and no rows.
    /// </summary>
    public class DataSourceSqlPreviewGenerator : IDataSourceSqlPreviewGenerator
    {
        private static readonly ClauseGroup<IClause> NoFilter = new(LogicalOperator.And, Array.Empty<IFilterNode<IClause>>());

        private readonly IDataSourceQueryExecutor dataSourceQueryExecutor;
        private readonly IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory;

        public DataSourceSqlPreviewGenerator(IDataSourceQueryExecutor dataSourceQueryExecutor, IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory)
        {
            this.dataSourceQueryExecutor = dataSourceQueryExecutor;
            this.dataTableWithSourceColumnsFactory = dataTableWithSourceColumnsFactory;
        }

        public async Task<DataTableWithSourceColumns> Preview(IConfiguredDataSource dataSource, string sqlExpression, SourcePreviewSize previewSize, CancellationToken cancellationToken)
        {
            var parameters = Array.Empty<IParameter>();
            var columns = await dataSourceQueryExecutor.GenerateColumns(dataSource, sqlExpression, parameters, Serilog.Log.Logger, cancellationToken).ConfigureAwait(false);
            var rowCount = dataSource.PreviewSettings.NumberOfRowsToUseFor(previewSize);
            var rows = rowCount == 0 || !dataSource.Enabled
                           ? Enumerable.Empty<IDataRow>()
                           : dataSourceQueryExecutor.GetData(dataSource, sqlExpression, NoFilter, rowCount, parameters, Serilog.Log.Logger, cancellationToken);
            return dataTableWithSourceColumnsFactory.Create(columns, rows);
        }
    }
}
