/*
 * Undoes the unmapping of a column on a step. It removes the column from the step's unmap
 * settings, then passes the column, step and pipeline to the add-and-update column cascader.
 */
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class ResetColumnUnmapUpdater : IResetColumnUnmapUpdater
    {
        private readonly IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader;

        public ResetColumnUnmapUpdater(IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader)
        {
            this.addAndUpdateColumnStepCascader = addAndUpdateColumnStepCascader;
        }

        public void RemoveUnmappedColumn(IPipeline pipeline, IStep step, ColumnId columnId)
        {
            RemoveUnmap(step, columnId);

            // The cascade runs after the unmap entry is removed, so it sees the step's updated
            // unmap settings.
            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(columnId, step, pipeline);
        }

        private static void RemoveUnmap(IStep step, ColumnId columnId)
        {
            step.UnmapTransformSettings.RemoveUnmappedColumn(columnId);
        }
    }
}
