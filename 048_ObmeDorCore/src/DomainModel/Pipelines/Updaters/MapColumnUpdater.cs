/*
 * Maps one column onto another at a pipeline step, or undoes such a mapping. Both public methods
 * first check whether the step is the pipeline's first step. On the first step, the work goes
 * through the loader or its overrides. On later steps, it goes through the step's mapping
 * transform. MapColumn then pushes the id change to the steps that follow, and ResetMapping
 * removes the column's unmap entry. Both finish with the warehouse-key restore, which per its own
 * comment does nothing on a multi-step pipeline.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class MapColumnUpdater : IMapColumnUpdater
    {
        private readonly IResetColumnUnmapUpdater _resetColumnUnmapUpdater;
        private readonly IRestoreAdditionalWarehouseKeyUpdater _restoreAdditionalWarehouseKeyUpdater;
        private readonly IResetColumnForInitialStepUpdater _resetColumnForInitialStepUpdater;
        private readonly IResetColumnMappingUpdater _resetColumnMappingUpdater;
        private readonly IChangeColumnIdUpdater _changeColumnIdUpdater;

        public MapColumnUpdater(IResetColumnUnmapUpdater resetColumnUnmapUpdater,
                                IRestoreAdditionalWarehouseKeyUpdater restoreAdditionalWarehouseKeyUpdater,
                                IResetColumnForInitialStepUpdater resetColumnForInitialStepUpdater,
                                IResetColumnMappingUpdater resetColumnMappingUpdater,
                                IChangeColumnIdUpdater changeColumnIdUpdater)
        {
            _resetColumnUnmapUpdater = resetColumnUnmapUpdater;
            _restoreAdditionalWarehouseKeyUpdater = restoreAdditionalWarehouseKeyUpdater;
            _resetColumnForInitialStepUpdater = resetColumnForInitialStepUpdater;
            _resetColumnMappingUpdater = resetColumnMappingUpdater;
            _changeColumnIdUpdater = changeColumnIdUpdater;
        }

        /// <summary>
        /// fromColumnId is wrapped in one-element arrays because the reset and restore updaters
        /// take collections of column ids.
        /// </summary>
        public void ResetMapping(IPipeline pipeline, Guid stepId, ColumnId fromColumnId)
        {
            var step = pipeline[stepId];
            if (IsInitialStep(pipeline, step))
            {
                _resetColumnForInitialStepUpdater.RemoveLoaderOverrides(pipeline, new[] { fromColumnId });
            }
            else
            {
                _resetColumnMappingUpdater.ResetMappings(pipeline, step.Id, new[] { fromColumnId });
            }

            // Runs for both branches, after the loader override or the step mapping has been
            // removed.
            _resetColumnUnmapUpdater.RemoveUnmappedColumn(pipeline, step, fromColumnId);

            //* no-op if multi-step pipeline
            _restoreAdditionalWarehouseKeyUpdater.RestoreKeysFromLoaderIfSingleStepPipeline(pipeline, new[] { fromColumnId });
        }

        /// <summary>
        /// Compares the step with the first step by Equals. Steps.First() throws
        /// InvalidOperationException if the pipeline has no steps.
        /// </summary>
        private static bool IsInitialStep(IPipeline pipeline, IStep step)
        {
            return step.Equals(pipeline.Steps.First());
        }

        public void MapColumn(IPipeline pipeline, Guid stepId, ColumnId fromColumnId, ColumnId toColumnId)
        {
            var step = pipeline[stepId];

            if (IsInitialStep(pipeline, step))
            {
                MapColumnForInitialStep(pipeline, fromColumnId, toColumnId);
            }
            else
            {
                // Every step after the first must be an IMappingStep, or this cast throws
                // InvalidCastException.
                MapColumnForStep((IMappingStep)step, fromColumnId, toColumnId);
            }

            // toColumnId is passed before fromColumnId, the reverse of this method's parameter
            // order. By this point both branches have removed toColumnId from the step's input
            // schema.
            _changeColumnIdUpdater.ChangeIdAfterStep(pipeline, step, toColumnId, fromColumnId);

            //* no-op if multi-step pipeline
            _restoreAdditionalWarehouseKeyUpdater.RestoreKeysFromLoaderIfSingleStepPipeline(pipeline, new[] { fromColumnId });
        }

        /// <summary>
        /// A fresh MapColumnUpdaterWithoutCascade is created on each call. It has no fields, so
        /// nothing carries over between calls.
        /// </summary>
        private static void MapColumnForStep(IMappingStep step, ColumnId fromColumnId, ColumnId toColumnId)
        {
            var updater = new MapColumnUpdaterWithoutCascade();
            updater.MapColumn(step, fromColumnId, toColumnId);
        }

        private static void MapColumnForInitialStep(IPipeline pipeline, ColumnId fromColumnId, ColumnId toColumnId)
        {
            // Switch picks a branch by the kind of loader the pipeline has. The table, query,
            // date-settings and data-entry loaders map through the loader against the first step
            // as an IInitialPassThroughStep. The pipeline and warehouse-query loaders map on the
            // first step's own mapping transform instead.
            pipeline.Switch(dataSourceTableLoader =>
            {
                var updater = new MapColumnUpdaterWithoutCascade();
                // The first step must be an IInitialPassThroughStep for these four loader kinds,
                // or the cast throws.
                updater.MapColumnOnLoader(dataSourceTableLoader, (IInitialPassThroughStep)pipeline.Steps.First(), fromColumnId, toColumnId);
            }, dataSourceQueryLoader =>
            {
                var updater = new MapColumnUpdaterWithoutCascade();
                updater.MapColumnOnLoader(dataSourceQueryLoader, (IInitialPassThroughStep)pipeline.Steps.First(), fromColumnId, toColumnId);
            }, dateSettingsLoader =>
            {
                var updater = new MapColumnUpdaterWithoutCascade();
                updater.MapColumnOnLoader(dateSettingsLoader, (IInitialPassThroughStep)pipeline.Steps.First(), fromColumnId, toColumnId);
            }, dataEntryLoader =>
            {
                var updater = new MapColumnUpdaterWithoutCascade();
                updater.MapColumnOnLoader(dataEntryLoader, (IInitialPassThroughStep)pipeline.Steps.First(), fromColumnId, toColumnId);
            }, pipelineLoader =>
            {
                var updater = new MapColumnUpdaterWithoutCascade();
                // For these two loader kinds, the first step is cast to IInitialMappingStep and
                // mapped the same way as a later step.
                updater.MapColumn((IInitialMappingStep)pipeline.Steps.First(), fromColumnId, toColumnId);
            }, warehouseQueryLoader =>
            {
                var updater = new MapColumnUpdaterWithoutCascade();
                updater.MapColumn((IInitialMappingStep)pipeline.Steps.First(), fromColumnId, toColumnId);
            });
        }
    }
}
