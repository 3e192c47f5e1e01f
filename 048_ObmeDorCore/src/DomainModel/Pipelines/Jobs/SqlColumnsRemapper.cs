/*
 * Keeps first-step mappings in line with staging columns whose display names changed after a
 * schema refresh. Each new source column is matched to the previous source schema by database
 * name, ignoring case. When the old and new staging columns for that match differ in display name,
 * MapColumn is called for the first step with the new and old staging column ids.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class SqlColumnsRemapper : ISqlColumnsRemapper
    {
        private readonly IMapColumnUpdater mapColumnUpdater;

        public SqlColumnsRemapper(IMapColumnUpdater mapColumnUpdater)
        {
            this.mapColumnUpdater = mapColumnUpdater;
        }

        public void RemapSqlColumns(IPipeline pipeline, IPipelineTableSchema previousStagingSchema, IPipelineTableSchema previousSourceSchema)
        {
            foreach (var newSourceColumn in pipeline.Loader.SourceSchema.Columns)
            {
                var oldSourceColumn = MatchingColumn(newSourceColumn, previousSourceSchema);
                // A new source column with no match in the previous schema is skipped.
                if (oldSourceColumn != null)
                {
                    // Both indexers expect a staging column to exist for these source column ids.
                    var oldStagingColumn = previousStagingSchema[oldSourceColumn.Id];
                    var newStagingColumn = pipeline.Loader.StagingSchema[newSourceColumn.Id];
                    if (oldStagingColumn.Name.Display != newStagingColumn.Name.Display)
                    {
                        // First() throws if the pipeline has no steps. Only the first step is
                        // remapped.
                        mapColumnUpdater.MapColumn(pipeline, pipeline.Steps.First().Id, newStagingColumn.Id, oldStagingColumn.Id);
                    }
                }
            }
        }

        private static IColumn MatchingColumn(IColumn column, IPipelineTableSchema? previousSourceSchema)
        {
            return previousSourceSchema.Safe(s => s.GetColumnByNameIgnoreCase(column.Name.Database));
        }
    }

}
