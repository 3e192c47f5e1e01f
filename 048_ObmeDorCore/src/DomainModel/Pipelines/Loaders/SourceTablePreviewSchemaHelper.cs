/*
 * Builds a preview schema limited to the selected columns. Both the merged source schema and the
 * selected columns go through the same two-step stream transform. The result keeps the merged
 * result's columns whose ids also appear in the selected result, in the merged result's order.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public static class SourceTablePreviewSchemaHelper
    {
        public static IPipelineTableSchema CreatePreviewSchema(
            IReadOnlyList<SourceSchemaColumn> selectedColumns,
            ISourceTableMaterializationSchemas sourceTableMaterializationSchemas,
            ISourceSchema mergedSourceSchema)
        {
            // The merged schema's transform supplies the column definitions, and the
            // selected-column transform below is used only for its ids.
            var stagingSchema = sourceTableMaterializationSchemas.StreamGenerateSchema(mergedSourceSchema.Columns);

            var columnIdsForColumnToPreview = sourceTableMaterializationSchemas
                .StreamGenerateSchema(selectedColumns)
                .Columns
                .Select(c => c.Id)
                .ToHashSet();

            return new PipelineTableSchema(
                stagingSchema.Columns.Where(c => columnIdsForColumnToPreview.Contains(c.Id)));
        }
    }
}
