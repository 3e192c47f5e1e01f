/*
 * Makes a pipeline's data-source and source-table columns available once its loader is known,
 * choosing the action by loader kind through Switch. For a data-source table loader, the column id
 * and the pipeline's first step go to the unmap updater's RemoveUnmappedColumn, but only when the
 * loader draws on more than one source: additional data sources, or additional tables. For a
 * pipeline loader, the column id is appended to the loader's column selection when the upstream
 * source schema has it and the selection lacks it. The other four loader kinds leave the pipeline
 * untouched.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

// ReSharper disable PossibleMultipleEnumeration

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// Both public methods follow one pattern and differ only in the column and in the test that
    /// decides whether a table loader spans several sources.
    /// </summary>
    public class DataSupplierColumnsAdder : IDataSupplierColumnsAdder
    {
        private readonly IDataSupplierTransformSchema dataSupplierTransformSchema;
        private readonly IChangeColumnSelectionUpdater changeColumnSelectionUpdater;
        private readonly IResetColumnUnmapUpdater resetColumnUnmapUpdater;

        public DataSupplierColumnsAdder(
            IDataSupplierTransformSchema dataSupplierTransformSchema,
            IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
            IResetColumnUnmapUpdater resetColumnUnmapUpdater)
        {
            this.dataSupplierTransformSchema = dataSupplierTransformSchema;
            this.changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            this.resetColumnUnmapUpdater = resetColumnUnmapUpdater;
        }
        
        public void AddDataSourceColumn(IPipeline pipeline)
        {
            // Switch takes one lambda per loader kind, in a fixed order. An empty lambda means
            // that loader kind needs no change.
            pipeline.Loader.Switch(
                dataSourceTableLoader =>
                {
                    var dataSource = dataSourceTableLoader.DataSource.Resolve();

                    // All returns true on an empty list. A source with the cross-data-source-key
                    // capability and no additional sources therefore counts as single. With
                    // additional sources in packages P and Q under a primary in P, the result is
                    // false.
                    var singleDataSource = dataSource.Capabilities.HasCrossDataSourceKey 
                        && dataSource
                            .AdditionalDataSources
                            .All(d => d.PackageId == dataSource.PackageId);

                    // The column is only touched when additional sources exist, the loader
                    // includes their tables, and they do not collapse into one source under the
                    // test above.
                    if (dataSource.AdditionalDataSources.Any() && dataSourceTableLoader.IncludeTablesFromAdditionalDataSources && !singleDataSource)
                    {
                        resetColumnUnmapUpdater.RemoveUnmappedColumn(pipeline, pipeline.Steps.First(), dataSupplierTransformSchema.DataSourceColumn.Id);

                    }
                },
                dataSourceQueryLoader =>
                {
                },
                dateSettingsLoader =>
                {
                },
                dataEntryLoader =>
                {
                },
                pipelineLoader =>
                {
                    // The source schema indexer yields null for a missing column. The column is
                    // added only if the upstream pipeline provides it and it is not already
                    // selected, so repeated calls do not add it twice.
                    if (pipelineLoader.SourceSchema[dataSupplierTransformSchema.DataSourceColumn.Id] != null
                        && !pipelineLoader.ColumnSelection.ContainsColumn(dataSupplierTransformSchema.DataSourceColumn.Id))
                    {
                        // Concat keeps the current selection order and puts the new id last, so a
                        // selection of [A, B] becomes [A, B, DataSource]. The pipeline is wrapped
                        // as a Pipeline<ILoaderWithColumnSelection> for the updater.
                        changeColumnSelectionUpdater.UpdateColumnSelection(
                            pipelineLoader.ColumnSelection.ColumnIds.Concat(new[] { dataSupplierTransformSchema.DataSourceColumn.Id }),
                            new Pipeline<ILoaderWithColumnSelection>(pipeline));
                    }
                },
                warehouseQueryLoader =>
                {
                });
        }
        
        public void AddSourceTableColumn(IPipeline pipeline)
        {
            pipeline.Loader.Switch(
                dataSourceTableLoader =>
                {
                    // Either an explicit list of extra tables or the "all other tables" flag means
                    // rows can come from more than one table.
                    if (dataSourceTableLoader.AdditionalSourceTables.ExplicitTableSelection.Any() ||
                        dataSourceTableLoader.AdditionalSourceTables.AllOtherTablesSelected)
                    {
                        resetColumnUnmapUpdater.RemoveUnmappedColumn(pipeline, pipeline.Steps.First(), dataSupplierTransformSchema.SourceTableColumn.Id);
                    }
                },
                dataSourceQueryLoader =>
                {
                },
                dateSettingsLoader =>
                {
                },
                dataEntryLoader =>
                {
                },
                pipelineLoader =>
                {
                    // Same guard as in AddDataSourceColumn, applied to the source-table column.
                    if (pipelineLoader.SourceSchema[dataSupplierTransformSchema.SourceTableColumn.Id] != null
                        && !pipelineLoader.ColumnSelection.ContainsColumn(dataSupplierTransformSchema.SourceTableColumn.Id))
                    {
                        changeColumnSelectionUpdater.UpdateColumnSelection(
                            pipelineLoader.ColumnSelection.ColumnIds.Concat(new[] { dataSupplierTransformSchema.SourceTableColumn.Id }),
                            new Pipeline<ILoaderWithColumnSelection>(pipeline));
                    }
                },
                warehouseQueryLoader =>
                {
                });
        }
    }
}
