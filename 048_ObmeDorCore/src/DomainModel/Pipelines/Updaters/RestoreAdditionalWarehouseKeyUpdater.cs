/*
 * Re-adds loader additional keys as pipeline warehouse keys, but only when the pipeline's steps
 * are singular. Ids that are the loader primary key or are not loader keys are ignored. Ids with
 * no column in the pipeline schema are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(IRestoreAdditionalWarehouseKeyUpdater) })]
    public class RestoreAdditionalWarehouseKeyUpdater : IRestoreAdditionalWarehouseKeyUpdater
    {
        public void RestoreKeyFromLoaderIfSingleStepPipeline(IPipeline pipeline, ColumnId columnId)
        {
            RestoreKeysFromLoaderIfSingleStepPipeline(pipeline, new[] {columnId});
        }

        public void RestoreKeysFromLoaderIfSingleStepPipeline(IPipeline pipeline, IEnumerable<ColumnId> columnIds)
        {
            if (!pipeline.Steps.IsSingular())
            {
                return;
            }

            var keyColumns = columnIds
                             .Where(c => IsLoaderAdditionalKey(pipeline, c))
                             .ToArray()!;
            if (keyColumns.None())
            {
                return;
            }

            var pipelineSchema = pipeline.Schema;
            // Ids missing from the schema yield null and are filtered out. For example, ids [B, C]
            // with only B in the schema add one warehouse key.
            var columns = keyColumns.Select(c => pipelineSchema[c])
                                    .NotNull();
            foreach (var column in columns)
            {
                pipeline.AddWarehouseKey(new LocalColumnReference(column));
            }
        }

        private static bool IsLoaderAdditionalKey(IPipeline pipeline,
                                                         ColumnId columnId)
        {
            // Excludes the loader primary key, so only additional keys are restored.
            return pipeline.Loader.PrimaryKeyColumnId != columnId && pipeline.Loader.IsKey(columnId);
        }
    }
}
