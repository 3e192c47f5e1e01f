using System.Linq;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Union transform that updates column data types to match the source schema.
    /// </summary>
    public class SourceUnionMergeSchemaTransform : IStreamProcessTransform
    {
        private readonly IFromDataSourceTableLoader _loader;

        public SourceUnionMergeSchemaTransform(IFromDataSourceTableLoader loader)
        {
            _loader = loader;
        }

        /// <summary>
        /// Updates the schema of the source data if it differs. This ensures unioned pipelines are
        /// updated to the latest underlying source data types without requiring full reprocessing.
        /// </summary>
        /// <param name="table">The streaming data table</param>
        /// <param name="timestamp">The processing timestamp</param>
        /// <returns>The stream with updated schema</returns>
        public IStreamDataTable StreamProcess(IStreamDataTable table,
                                              WarehouseTimeStamp timestamp)
        {
            // Create a new schema with updated column types from the source
            var updatedColumns = table.Schema.Columns.Select(ApplyMergedSchemaColumn);
            
            // Rows are passed on unchanged; only the column metadata changes, so row values must
            // already fit the source types.
            return new StreamDataTable(
                new StreamDataTableSchema(updatedColumns),
                table.Rows);
        }

        /// <summary>
        /// Columns missing from the source schema, or already matching its data type, pass through
        /// as they are; only differing types are replaced by the source type through a cloned
        /// column.
        /// </summary>
        private IColumn ApplyMergedSchemaColumn(IColumn column)
        {
            var sourceColumn = _loader.SourceSchema[column.Id];
            if (sourceColumn == null || sourceColumn.DataType.Equals(column.DataType))
            {
                return column;
            }
            return column.CloneAndUpdate(new ColumnUpdateOptions(sourceColumn.DataType));
        }
    }
}
