/*
 * Sanitizes the column names of a pipeline that loads from a data source table and records the
 * results as per-column overrides on the loader. Display names are overridden first with sanitized
 * values from the generator. Database names are then set back to their previous values wherever
 * they differ. Finally the column-name updater runs over every staging-schema column id to carry
 * the names through the pipeline.
 */
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class FromDataSourceTableLoaderColumnNameSanitizer : IFromDataSourceTableLoaderColumnNameSanitizer
    {
        private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;
        private readonly ISourceColumnDisplayNameSanitizedNameGenerator _sourceColumnDisplayNameSanitizedNameGenerator;

        public FromDataSourceTableLoaderColumnNameSanitizer(
            IChangeColumnNameUpdater changeColumnNameUpdater,
            ISourceColumnDisplayNameSanitizedNameGenerator sourceColumnDisplayNameSanitizedNameGenerator)
        {
            _changeColumnNameUpdater = changeColumnNameUpdater;
            _sourceColumnDisplayNameSanitizedNameGenerator = sourceColumnDisplayNameSanitizedNameGenerator;
        }

        public void SanitizeColumnNames(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IDictionary<ColumnId, IDatabaseObjectName> previousDatabaseObjectNames)
        {
            // Display overrides are set before the database pass, which compares each column's
            // display name with its previous one.
            OverrideDisplayNames(pipeline);
            OverrideDatabaseNames(pipeline, previousDatabaseObjectNames);

            _changeColumnNameUpdater.UpdateColumnNamesInPipeline(
                pipeline,
                pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToArray());
        }

        private static void OverrideDatabaseNames(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IDictionary<ColumnId, IDatabaseObjectName> previousDatabaseObjectNames)
        {
            pipeline.Loader.StagingSchema.Columns.ForEach(c =>
            {
                // Columns absent from the previous names get no database override.
                var previousDatabaseObjectName = previousDatabaseObjectNames.Get(c.Id);

                if (previousDatabaseObjectName == null)
                {
                    return;
                }

                if (HasDatabaseNameChanged(c, previousDatabaseObjectName))
                {
                    var columnUpdateOptions = CreateDatabaseNameOverride(c, previousDatabaseObjectName.Database);

                    pipeline.Loader.SetOverride(c.Id, columnUpdateOptions);
                }
            });
        }

        private static bool HasDatabaseNameChanged(IColumn column, IDatabaseObjectName previousDatabaseObjectName)
        {
            return column.Name.Database != previousDatabaseObjectName.Database ||
                   HasShouldUseDisplayForDatabaseChanged(column, previousDatabaseObjectName);
        }

        /// <summary>
        /// A flip of ShouldUseDisplayForDatabase counts as a change only when the display name is
        /// unchanged. If the display name changed too, only a differing database name triggers an
        /// override.
        /// </summary>
        private static bool HasShouldUseDisplayForDatabaseChanged(IColumn column, IDatabaseObjectName previousDatabaseObjectName)
        {
            return column.Name.ShouldUseDisplayForDatabase != previousDatabaseObjectName.ShouldUseDisplayForDatabase &&
                   column.Name.Display == previousDatabaseObjectName.Display;
        }

        private static LoaderColumnUpdateOptions CreateDatabaseNameOverride(IColumn column, DatabaseName previousDatabaseName)
        {
            // If the current display name equals the previous database name, the override goes
            // back to using the display name; otherwise it pins the previous database name. For
            // example, display "Amount" with previous "Amount" uses the display name, while
            // previous "amt" fixes "amt".
            return new LoaderColumnUpdateOptions
            {
                NameUpdateOptions = column.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions
                {
                    DatabaseOptions = column.Name.Display.Value == previousDatabaseName.Value
                        ? DatabaseNameUpdateOptions.CreateForUseDisplay()
                        : DatabaseNameUpdateOptions.CreateForDatabase(previousDatabaseName)
                })
            };
        }

        private void OverrideDisplayNames(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            var sanitizedColumnDisplayNames = _sourceColumnDisplayNameSanitizedNameGenerator
                .GeneratorSanitizedColumnDisplayNames(pipeline.Loader);

            var sourceSchema = pipeline.Loader.SourceSchema;

            pipeline.Loader.ColumnSelection.ColumnIds
                .ForEach(columnId =>
                {
                    // Only selected columns for which the generator returned a sanitized name get
                    // an override, cloned from the source-schema name with the sanitized value
                    // set.
                    var sanitizedColumnDisplayName = sanitizedColumnDisplayNames.Get(columnId);

                    if (sanitizedColumnDisplayName != null)
                    {
                        var columnUpdateOptions = new LoaderColumnUpdateOptions
                        {
                            NameUpdateOptions = sourceSchema[columnId].Name.CloneAndSet(sanitizedColumnDisplayName)
                        };

                        pipeline.Loader.SetOverride(columnId, columnUpdateOptions);
                    }
                });
        }
    }
}
