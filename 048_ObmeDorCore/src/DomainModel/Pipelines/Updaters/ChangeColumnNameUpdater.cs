/*
 * Propagates column name changes through a pipeline in three fixed steps. The column-change
 * cascader applies the changes either across the whole pipeline or only after a given step. The
 * pipeline's column references are then refreshed, and after them its column translations. The
 * single-column methods wrap the id in a one-element array and delegate to the list versions, so
 * both paths run the same sequence.
 */
using System;
using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class ChangeColumnNameUpdater : IChangeColumnNameUpdater
    {
        public ChangeColumnNameUpdater(IChangeColumnStepCascader changeColumnStepCascader,
                                       IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
                                       IColumnTranslationsUpdater columnTranslationsUpdater)
        {
            _changeColumnStepCascader = changeColumnStepCascader;
            _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
            _columnTranslationsUpdater = columnTranslationsUpdater;
        }

        public void UpdateColumnNameInPipeline(IPipeline pipeline, ColumnId columnId)
        {
            UpdateColumnNamesInPipeline(pipeline, new[] { columnId });
        }

        public void UpdateColumnNamesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds)
        {
            // The two updaters that follow take only the pipeline and run after the cascade, so
            // whatever they refresh is based on the already cascaded state.
            _changeColumnStepCascader.CascadeColumnChangesInPipeline(pipeline, columnIds);
            _pipelineColumnReferencesUpdater.Update(pipeline);
            _columnTranslationsUpdater.Update(pipeline);
        }
        
        public void UpdateColumnNameFromStep(IPipeline pipeline, Guid stepId, ColumnId columnId)
        {
            UpdateColumnNamesFromStep(pipeline, stepId, new[] { columnId });
        }

        public void UpdateColumnNamesFromStep(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds)
        {
            // Only the cascade is limited to the steps after stepId; references and translations
            // are still refreshed for the whole pipeline.
            _changeColumnStepCascader.CascadeColumnChangesAfterStep(pipeline, stepId, columnIds);
            _pipelineColumnReferencesUpdater.Update(pipeline);
            _columnTranslationsUpdater.Update(pipeline);
        }

        readonly IChangeColumnStepCascader _changeColumnStepCascader;
        readonly IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;
        readonly IColumnTranslationsUpdater _columnTranslationsUpdater;
    }
}
