/*
 * Builds a typed data table from source schema columns and rows, keeping the source schema
 * alongside it; a single instance is registered.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IDataTableWithSourceColumnsFactory) })]
    public class DataTableWithSourceColumnsFactory : IDataTableWithSourceColumnsFactory
    {
        public DataTableWithSourceColumns Create(IReadOnlyList<SourceSchemaColumn> schema, IEnumerable<IDataRow> rows)
        {
            // Each column keeps its source name, and its type is mapped to a modeller type and
            // then to a SQL type, in schema order.
            var dataTable = new DataTable(
                new DataTableSchema(schema.Select(c => new DataRowColumn(c.Name, c.DataType.ToModellerDataType().ToSqlDataType()))), rows);
            return new DataTableWithSourceColumns(dataTable, schema);
        }
    }
}
