/*
 * Produces a preview table of a data-entry loader's data, keeping the rows read by
 * FromDataEntryLoaderDataReader.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IFromDataEntryLoaderSourcePreviewer) })]
    public class FromDataEntryLoaderSourcePreviewer : IFromDataEntryLoaderSourcePreviewer
    {
        private readonly FromDataEntryLoaderDataReader _dataReader;

        public FromDataEntryLoaderSourcePreviewer(FromDataEntryLoaderDataReader dataReader) => _dataReader = dataReader;

        public IDataTable Preview(IFromDataEntryLoader loader)
        {
            var sourceTable = _dataReader.ReadData(loader);
            // Rebuilds only the schema, mapping each column to its database name and SQL data
            // type; the rows are passed through unchanged.
            return new DataTable(
                new DataTableSchema(
                    sourceTable.Schema.Columns.Select(
                        c => new DataRowColumn(
                            c.Name.Database,
                            c.DataType.ToSqlDataType()))),
                sourceTable.Rows);
        }
    }
}
