/*
 * Builds a column id for a source column from that column's name and nothing else.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public static class FromDataSourceLoaderColumnIdGenerator
    {
        public static ColumnId GetColumnIdFromSourceColumn(SourceSchemaColumn column) => new(column.Name);
    }
}
