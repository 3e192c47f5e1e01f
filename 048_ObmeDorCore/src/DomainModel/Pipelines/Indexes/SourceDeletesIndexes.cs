/*
 * Builds the staging index that supports capturing source deletes, and only for pipelines whose
 * loader reads a data source table. Every other loader kind yields no indexes. Create returns
 * nothing unless the loader captures source deletes and at least one selected column marked as
 * required for deletes can be traced to a staging column. The trace first finds the source schema
 * column by database name and then the staging column by that column's id. The result is one index
 * placed in the staging location with the default index type.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    [SingleInstance(As = [typeof(ISystemPipelineIndexes)])]
    public class SourceDeletesIndexes : ISystemPipelineIndexes
    {
        public IEnumerable<ISystemPipelineIndex> Get(IPipeline pipeline)
        {
            // Match picks a branch by loader kind, and only the data source table branch can
            // return an index.
            return pipeline.Loader.Match(
                dataSourceTableLoader => Create(dataSourceTableLoader),
                dataSourceQueryLoader => [],
                dateSettingsLoader => [],
                dataEntryLoader => [],
                pipelineLoader => [],
                warehouseQueryLoader => []);
        }

        private static IEnumerable<ISystemPipelineIndex> Create(IFromDataSourceTableLoader loader)
        {
            if (!loader.CaptureSourceDeletes)
            {
                return [];
            }

            // Columns that cannot be traced come back as null and are dropped here, so the index
            // keeps only the columns that do resolve.
            var indexCols = loader.SelectedColumns
                .Where(c => c.IsRequiredForDeletes)
                .Select(sourceCol => CreateIndexColumn(sourceCol, loader.SourceSchema, loader.StagingSchema))
                .NotNull()
                .ToList();

            // If no column resolves, no index is created rather than one with no columns.
            if (indexCols.None())
            {
                return [];
            }
                
            var sourceDeletesIndex = new SystemPipelineIndex(
                SystemIndexText.SourceDeletesIndexName, 
                SystemIndexText.SourceDeletesIndexDesc,
                false,
                indexCols,
                PipelineIndexLocation.Staging,
                PipelineIndexType.Default);

            return [sourceDeletesIndex];
        }

        private static IPipelineIndexColumn? CreateIndexColumn(
            SourceSchemaColumn sourceColumn, 
            Results.IPipelineTableSchema sourceSchema, 
            Results.IPipelineTableSchema stagingSchema)
        {
            // SingleOrDefault throws if two source schema columns share this database name.
            var sourceSchemaColumn = sourceSchema.Columns.SingleOrDefault(c => c.Name.Database.Value == sourceColumn.Name);
            if (sourceSchemaColumn == null)
            {
                return null;
            }

            // The lookup by id links the staging column to its source column. A null here means
            // staging has no such column.
            var stagingSchemaColumn = stagingSchema[sourceSchemaColumn.Id];
            if (stagingSchemaColumn != null)
            {
                return new PipelineIndexColumn(PipelineIndexColumnId.New(), new LocalColumnReference(stagingSchemaColumn));
            }
            
            return null;
        }
    }
}
