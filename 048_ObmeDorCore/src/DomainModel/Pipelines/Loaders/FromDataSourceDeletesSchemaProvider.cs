/*
 * Works out which columns a delete load uses, first on the source side and then on the staging
 * side. The source side keeps the columns flagged as required for deletes. If no column is
 * flagged, it keeps the columns whose generated id is one of the staging keys. The staging side
 * runs a delete source schema through the materialization definition and keeps the loader's
 * staging columns whose ids come out of it. The ISourceSchema returned by the first method has the
 * type that the second method takes as deleteSchema.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = new[] { typeof(IFromDataSourceDeletesSchemaProvider) })]
public class FromDataSourceDeletesSchemaProvider : IFromDataSourceDeletesSchemaProvider
{
    /// <inheritdoc />
    public ISourceSchema GetDeletesSourceTableSchema(ISourceTableMaterializationSchemas schemas)
    {
        var deleteColumns = schemas.SourceTableSchema.Columns.Where(t => t.IsRequiredForDeletes).ToArray();

        // In case there are no specified required-for-deletes columns, we can use the staging keys (primary keys in staging table)
        if ((deleteColumns.None()))
        {
            // The staging keys go into a set so each source column's id check is a single lookup.
            // A source column is kept only when its generated column id equals one of these keys.
            // If none match, the delete schema ends up with no columns.
            var stagingKeys = schemas.StagingKeys.ToHashSet();
            deleteColumns = schemas.SourceTableSchema.Columns.Where(column =>
                                                                        stagingKeys.Contains(FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(column)))
                                   .ToArray();
        }

        var deletesSourceColumns = new SourceSchema(deleteColumns);
        return deletesSourceColumns;
    }

    /// <inheritdoc />
    public IPipelineTableSchema GetDeletesStagingSchema(ILoader loader, ISourceSchema deleteSchema, ISourceTableMaterializationDefinition materializationDefinition)
    {
        var deleteColumnIds = materializationDefinition.StreamGenerateSchemaForDeletes(deleteSchema.Columns)
                                                        .Columns.Select(c => c.Id)
                                                        .ToHashSet();
        // Filtering the loader's staging columns keeps their existing order and their full
        // definitions. Only columns whose id the materialization produced for the delete columns
        // are kept, so an id the loader does not stage is dropped.
        var deleteStagingSchema = new PipelineTableSchema(loader.StagingSchema.Columns.Where(c => deleteColumnIds.Contains(c.Id)));
        return deleteStagingSchema;
    }
}
