/*
 * Turns source columns and rows into the pipeline's domain form. StreamGenerateSchema and
 * StreamProcess both build columns through CreateDomainColumn, so the schema reported in advance
 * matches the schema attached to streamed data. Each column's id comes from its name, its database
 * name comes from the injected generator, and its type is the mapped modeller type. Rows are
 * converted lazily, and only the cells of columns whose source type has a value converter are
 * rewritten.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IFromDataSourceLoaderInitialStreamTransform) })]
    public class FromDataSourceLoaderInitialStreamTransform : IFromDataSourceLoaderInitialStreamTransform
    {
        private readonly IDatabaseObjectNameGenerator _columnNameGenerator;

        public FromDataSourceLoaderInitialStreamTransform(IDatabaseObjectNameGenerator columnNameGenerator)
        {
            _columnNameGenerator = columnNameGenerator;
        }

        public IPipelineTableSchema StreamGenerateSchema(IReadOnlyList<SourceSchemaColumn> columns)
            => new PipelineTableSchema(columns.Select(CreateDomainColumn));

        public IStreamDataTable StreamProcess(
            IReadOnlyList<SourceSchemaColumn> columns,
            IEnumerable<IDataRow> source)
            => new StreamDataTable(
                new StreamDataTableSchema(columns.Select(CreateDomainColumn)),
                ConvertCellsToDomainTypes(columns, source)
            );

        private IColumn CreateDomainColumn(SourceSchemaColumn sourceColumn)
        {
            var columnId = FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(sourceColumn);
            var databaseColumnName = _columnNameGenerator.GetDatabaseObjectName(sourceColumn);

            return new Column(columnId, databaseColumnName, sourceColumn.DataType.ToModellerDataType());
        }

        private static IEnumerable<IDataRow> ConvertCellsToDomainTypes(
            IEnumerable<SourceSchemaColumn> columns,
            IEnumerable<IDataRow> source)
        {
            // Keys are column positions, so cell i of every row must belong to column i. The
            // dictionary is built once, when this method is called, but the rows are converted
            // only as the result is enumerated. For example, if columns 0 and 2 have converter
            // types and column 1 does not, the map is {0, 2} and column 1's cells are left
            // untouched.
            var cellValueConverters = columns
                .Select((column, i) => (i, CellValueConverter(column.DataType)))
                .Where(v => v.Item2 != null)
                .ToDictionary(v => v.i, v => v.Item2);

            return source.Select(r =>
                ConvertRowCells(r, cellValueConverters)
            );
        }

        private static IDataRow ConvertRowCells(IDataRow row, IReadOnlyDictionary<int, Func<object, object>> cellValueConverters)
        {
            foreach (var converter in cellValueConverters)
            {
                // The incoming row is changed in place and the same instance is returned, so the
                // source's row object now holds the converted values.
                row[converter.Key] = converter.Value(row[converter.Key]);
            }

            return row;
        }

        // Non-Guid values, including null, pass through unchanged. A Guid becomes its hyphenated
        // 36-character "D" form.
        private static object ConvertGuidToString(object value)
            => value is Guid guidValue ? guidValue.ToString("D") : value;

        // Match picks a branch by the source type's variant. Only the first and sixth variants get
        // a converter; the null results from the other branches are filtered out when the index
        // map is built.
        private static Func<object, object>? CellValueConverter(ISourceDataType sourceDataType)
            => sourceDataType.Match<Func<object, object>?>(
                _ => ConvertGuidToString,
                _ => null,
                _ => null,
                _ => null,
                _ => null,
                _ => ConvertGuidToString,
                _ => null,
                _ => null,
                _ => null,
                _ => null,
                _ => null
            );
    }
}
