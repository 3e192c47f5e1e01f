/*
 * Adapts a streamed data table to the executor's populate call. Its schema is rebuilt as database
 * column names with SQL data types, and its rows are passed through unchanged. The executor's
 * return value is returned as is.
 */
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.SqlGraph;
namespace ObmeDor.Core.Warehouse
{
    [SingleInstance(As = new[] {typeof (ITablePopulator)})]
    public class TablePopulator : ITablePopulator
    {
        public long Populate(MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ITableId tableId, IStreamDataTable dataTable, ILogger logger, CancellationToken cancellationToken)
        {
            // The column order of the stream's schema is kept, so each row value stays lined up
            // with its column.
            var dataRowColumns = dataTable.Schema.Columns.Select(c => new DataRowColumn((string)c.Name.Database, c.DataType.ToSqlDataType())).ToList();
            var dataTableSchema = new DataTableSchema(dataRowColumns);
            var materializedTable = new DataTable(dataTableSchema, dataTable.Rows);
            return executor.PopulateTable(tableId, materializedTable, materializeInfo, logger, cancellationToken);
        }
    }
}
