/*
 * Removes deleted columns from key definitions. For the initial step, loader keys are always
 * updated, and pipeline keys are updated only if they matched the loader's keys beforehand. For
 * any other step, only pipeline keys change. Removing a primary-key column clears the whole key
 * set, while other columns are removed one by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(IRemoveKeyUpdater) })]
    public class RemoveKeyUpdater : IRemoveKeyUpdater
    {
        private readonly ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge;

        public RemoveKeyUpdater(ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge)
        {
            this.keysAreEquivalentJudge = keysAreEquivalentJudge;
        }

        public void RemoveKeys(IPipeline pipeline,
                               Guid stepId,
                               IReadOnlyList<ColumnId> columnIds)
        {
            if (IsInitialStep(pipeline, stepId))
            {
                // Equivalence is judged before the loader keys change, because removing loader
                // keys could make the two key sets differ.
                var keysAreEquivalent = keysAreEquivalentJudge.AreKeysEquivalent(pipeline);
                RemoveLoaderKey(pipeline, columnIds);
                if (keysAreEquivalent)
                {
                    RemovePipelineKey(pipeline, columnIds);
                }
            }
            else
            {
                RemovePipelineKey(pipeline, columnIds);
            }
        }

        private static void RemoveLoaderKey(IPipeline pipeline,
                                            IReadOnlyList<ColumnId> columnIds)
        {
            // For example, with loader primary key A and additional key B, removing [A] clears
            // both keys, while removing [B] removes only B.
            if (RemovingLoaderPrimaryKeyColumn(pipeline, columnIds))
            {
                pipeline.Loader.ClearKeys();
            }
            else
            {
                columnIds.ForEach(c => pipeline.Loader.RemoveKey(c));
            }
        }

        private static void RemovePipelineKey(IPipeline pipeline,
                                              IReadOnlyList<ColumnId> columnIds)
        {
            if (RemovingPipelinePrimaryKeyColumn(pipeline, columnIds))
            {
                pipeline.ClearPrimaryKey();
            }
            else
            {
                // Analytics keys are removed only when the pipeline has a primary key; warehouse
                // keys are removed either way.
                if (PipelineHasPrimaryKey(pipeline))
                {
                    columnIds.ForEach(c => pipeline.Analytics.RemoveKey(c));
                }

                columnIds.ForEach(pipeline.RemoveWarehouseKey);
            }
        }

        private static bool IsInitialStep(IPipeline pipeline, Guid stepId)
        {
            return pipeline.Steps.First().Id == stepId;
        }

        private static bool RemovingLoaderPrimaryKeyColumn(IPipeline pipeline,
                                                           IEnumerable<ColumnId> columnIds)
        {
            return columnIds.Contains(pipeline.Loader.PrimaryKeyColumnId);
        }

        private static bool RemovingPipelinePrimaryKeyColumn(IPipeline pipeline,
                                                             IEnumerable<ColumnId> columnIds)
        {
            // Checks against the analytics primary key, not the loader's, so the loader keys and
            // the pipeline keys are cleared by separate tests.
            return columnIds.Contains(pipeline.Analytics.PrimaryKeyColumnId);
        }

        private static bool PipelineHasPrimaryKey(IPipeline pipeline)
        {
            return pipeline.Analytics.PrimaryKeyColumnId != null;
        }
    }
}
