/*
 * Appends the data supplier's columns to a streamed table and fills them on every row with the
 * supplier's data source code and its source table name. StreamProcess builds the widened schema
 * first and then passes it to SetDataSupplierValues. That method looks up the two target ordinals
 * in the widened schema, so the columns must be there before any row is touched.
 */
using System.Linq;
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Inserts the data source and source table columns.
    /// </summary>
    public class DataSupplierProcessTransform : IStreamProcessTransform
    {
        private readonly IDataSupplier _dataSupplier;
        private readonly IDataSupplierTransformSchema _dataSupplierTransformSchema;

        public DataSupplierProcessTransform(IDataSupplier dataSupplier,
                                            IDataSupplierTransformSchema dataSupplierTransformSchema)
        {
            _dataSupplier = dataSupplier;
            _dataSupplierTransformSchema = dataSupplierTransformSchema;
        }

        /// <summary>
        /// Sets appropriate data source columns for this transform.
        /// </summary>
        /// <param name="table">The data table</param>
        /// <param name="timestamp">The processing timestamp</param>
        /// <returns>A stream</returns>
        public IStreamDataTable StreamProcess(IStreamDataTable table,
                                              WarehouseTimeStamp timestamp)
        {
            var outputSchema = new StreamDataTableSchema(table.Schema.Columns.Concat(_dataSupplierTransformSchema.Columns));
            return new StreamDataTable(outputSchema, SetDataSupplierValues(table.Rows, outputSchema));
        }

        /// <summary>
        /// Ordinals and both values are computed once per call, before any row is read. The Select
        /// is lazy, so rows are only written when the returned stream is enumerated. Each row is
        /// changed in place and returned as the same object.
        /// </summary>
        private IEnumerable<IDataRow> SetDataSupplierValues(IEnumerable<IDataRow> rows,
                                                            IStreamDataTableSchema tableSchema)
        {
            var dataSourceColumnOrdinal = tableSchema.Ordinal(_dataSupplierTransformSchema.DataSourceColumn.Id);
            var sourceTableColumnOrdinal = tableSchema.Ordinal(_dataSupplierTransformSchema.SourceTableColumn.Id);
            var dataSourceValue = (string) _dataSupplier.DataSource.Code;
            var sourceTableValue = GenerateTableName(_dataSupplier.SourceTable);
            return rows.Select(r => {
                r[dataSourceColumnOrdinal] = dataSourceValue;
                r[sourceTableColumnOrdinal] = sourceTableValue;
                return r;
            });
        }

        /// <summary>
        /// Joins schema and table with a dot: schema dbo and table Orders give dbo.Orders. A null
        /// or empty schema gives the table name alone.
        /// </summary>
        private static string GenerateTableName(SourceTableId tableId)
        {
            if (!tableId.Schema.IsNullOrEmpty())
            {
                return tableId.Schema + "." + tableId.Table;
            }
            return tableId.Table;
        }
    }
}
