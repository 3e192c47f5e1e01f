/*
 * Cascades added columns through a pipeline, either after a given step or across all steps, each
 * for one column id or for a list of ids.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public interface IAddColumnStepCascader
    {
        void CascadeAddColumnAfterStep(ColumnId columnId, Pipelines.Steps.IStep step, IPipeline pipeline);

        void CascadeAddColumnsAfterStep(IReadOnlyList<ColumnId> columnIds, Pipelines.Steps.IStep step, IPipeline pipeline);

        void CascadeAddColumnForAllSteps(ColumnId columnId, IPipeline pipeline);

        void CascadeAddColumnsForAllSteps(IReadOnlyList<ColumnId> columnIds, IPipeline pipeline);
    }
}
