/*
 * Replaces columns that have a loader override with updated clones, in both the reported schema
 * and the stream schema, while passing rows through unchanged. Both paths use the same column
 * mapping, which asks the override provider about each column id and converts any override into
 * ColumnUpdateOptions.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public class LoaderOverrideTransform : IStreamSchemaTransform, IStreamProcessTransform
    {
        private ILoaderOverrideProvider _column;
        public LoaderOverrideTransform(
            ILoaderOverrideProvider options)
        {
            _column = options;
        }

        public IPipelineTableSchema StreamGenerateSchema(IPipelineTableSchema input)
        {
            return new PipelineTableSchema(MappedColumns(input.Columns));
        }

        public IStreamDataTable StreamProcess(IStreamDataTable table, WarehouseTimeStamp timestamp)
        {
            var schema = new StreamDataTableSchema(MappedColumns(table.Schema.Columns));
            return new StreamDataTable(schema, table.Rows);
        }

        /// <summary>
        /// Lazy iterator, so the provider is queried again each time the result is enumerated.
        /// </summary>
        private IEnumerable<IColumn> MappedColumns(IEnumerable<IColumn> columns)
        {
            foreach (var column in columns)
            {
                // A null result from the provider means no override, and the column is passed on
                // as it is.
                var loaderOptions = _column.GetOverride(column.Id);
                if (loaderOptions != null)
                {
                    yield return column.CloneAndUpdate(ConvertOptions(loaderOptions));
                }
                else
                {
                    yield return column;
                }
            }
        }

        static ColumnUpdateOptions ConvertOptions(LoaderColumnUpdateOptions columnUpdateOptions)
        {
            // A missing NameUpdateOptions leaves both Display and DatabaseOptions null, while
            // DataType is copied over in either case.
            var options = new ColumnUpdateOptions(new DatabaseObjectNameUpdateOptions
            {
                Display = columnUpdateOptions.NameUpdateOptions?.Display,
                DatabaseOptions = ConvertDatabaseOptions(columnUpdateOptions)
            });

            options.DataType = columnUpdateOptions.DataType;
            return options;
        }

        static DatabaseNameUpdateOptions ConvertDatabaseOptions(LoaderColumnUpdateOptions columnUpdateOptions)
        {
            if (columnUpdateOptions.NameUpdateOptions == null)
            {
                return null;
            }

            // With ShouldUseDisplayForDatabase set, the database name follows the display name and
            // the Database value is ignored; otherwise Database is used.
            if (!columnUpdateOptions.NameUpdateOptions.ShouldUseDisplayForDatabase)
            {
               return DatabaseNameUpdateOptions.CreateForDatabase(
                    columnUpdateOptions.NameUpdateOptions.Database);
            }
            else
            {
                return DatabaseNameUpdateOptions.CreateForUseDisplay();

            }
        }
    }
}
