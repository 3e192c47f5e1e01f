using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Names a data supplier's staging and source-preview tables: pipeline, data source and source
    /// table, ending in a short hash of all four name parts (schema included), so that two suppliers
    /// whose names are cut to fit the length limit still get different tables.
    /// </summary>
    public class DataSupplierTableNameResolver
    {
        private readonly int _maxNameLength;

        public DataSupplierTableNameResolver(int maxNameLength)
        {
            _maxNameLength = maxNameLength;
        }

        public string GetTableName(DataSupplierStagingTableId tableId, int reservedLength = 0) =>
            GetTableName(tableId.PipelineName, tableId.DataSourceName, tableId.Schema, tableId.SourceTable, reservedLength);

        public string GetTableName(DataSupplierSourcePreviewTableId tableId) =>
            GetTableName(tableId.PipelineName, tableId.DataSourceName, tableId.Schema, tableId.SourceTable, 0);

        private string GetTableName(string pipelineName, string dataSourceName, string schema, string table, int reservedLength)
        {
            var hash = $"{pipelineName}_{dataSourceName}_{schema}_{table}".MD5HashShort();
            return $"{pipelineName}_{dataSourceName}_{table}".AppendSuffix("_" + hash, _maxNameLength - reservedLength);
        }
    }
}
