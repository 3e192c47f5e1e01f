/*
 * Removes columns from one pipeline step and then brings the rest of the pipeline in line:
 * dependent steps, keys, column analytics, column references, date relationships and translations.
 * Each concern is handed to its own updater, and RemoveFromStep fixes the order in which they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class RemoveColumnsCascader : IRemoveColumnsCascader
    {
        private readonly IRemoveColumnsUpdater removeColumnsUpdater;
        private readonly IRemoveKeyUpdater removeKeyUpdater;
        private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
        private readonly IColumnTranslationsUpdater columnTranslationsUpdater;
        private readonly IColumnAnalyticsRemover columnAnalyticsRemover;
        /// <summary>
        /// Step-level cascader of type IRemoveColumnsStepCascader. Despite the field name, it is
        /// not this class.
        /// </summary>
        private readonly IRemoveColumnsStepCascader removeColumnsCascader;
        private readonly IDateRelationshipRemover dateRelationshipRemover;

        public RemoveColumnsCascader(IRemoveColumnsUpdater removeColumnsUpdater,
                                     IRemoveKeyUpdater removeKeyUpdater,
                                     IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
                                     IColumnTranslationsUpdater columnTranslationsUpdater,
                                     IColumnAnalyticsRemover columnAnalyticsRemover,
                                     IRemoveColumnsStepCascader removeColumnsCascader,
                                     IDateRelationshipRemover dateRelationshipRemover)
        {
            this.removeColumnsUpdater = removeColumnsUpdater;
            this.removeKeyUpdater = removeKeyUpdater;
            this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
            this.columnTranslationsUpdater = columnTranslationsUpdater;
            this.columnAnalyticsRemover = columnAnalyticsRemover;
            this.removeColumnsCascader = removeColumnsCascader;
            this.dateRelationshipRemover = dateRelationshipRemover;
        }

        public void RemoveFromInitialStep(IPipeline pipeline,
                                          IReadOnlyList<ColumnId> columnIds)
        {
            // The initial step is taken as the first entry of pipeline.Steps. RemoveKeyUpdater
            // uses the same test to decide whether loader keys are touched.
            RemoveFromStep(pipeline, pipeline.Steps.First().Id, columnIds);
        }

        public void RemoveFromStep(IPipeline pipeline,
                                   Guid stepId,
                                   IReadOnlyList<ColumnId> columnIds)
        {
            // Columns leave the given step first, and every later call works on the pipeline after
            // that removal.
            removeColumnsUpdater.RemoveColumns(pipeline, stepId, columnIds);
            removeColumnsCascader.CascadeRemoveColumns(columnIds, stepId, pipeline);
            // Keys are removed after the step cascade. When the step is the initial one, this also
            // updates the loader keys.
            removeKeyUpdater.RemoveKeys(pipeline, stepId, columnIds);
            // Analytics are dropped for the same ids, whichever step lost the columns.
            columnAnalyticsRemover.RemoveColumnAnalytics(pipeline, columnIds);
            // This should be placed near the bottom of the method as it relies on the schema of the step, the removal of the columns must already be completed.
            pipelineColumnReferencesUpdater.Update(pipeline);
            // Date relationships are cleared using the removed column ids, after column references
            // have been updated.
            dateRelationshipRemover.RemoveOrphanedDateRelationships(pipeline, columnIds);
            // This should be placed near the bottom of the method as it relies on the schema of the step, the removal of the columns must already be completed.
            columnTranslationsUpdater.Update(pipeline);
        }
    }
}
