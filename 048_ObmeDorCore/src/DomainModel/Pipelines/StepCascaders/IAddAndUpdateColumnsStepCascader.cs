/*
 * Cascades added and updated columns through a pipeline's steps, starting at a given step for one
 * column id or several, or across all steps for a list of ids.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

public interface IAddAndUpdateColumnsStepCascader
{
    void CascadeAddAndUpdateColumn(
        ColumnId columnId,
        Pipelines.Steps.IStep step, 
        IPipeline pipeline);

    void CascadeAddAndUpdateColumns(
        IReadOnlyList<ColumnId> columnIds,
        Pipelines.Steps.IStep step, 
        IPipeline pipeline);

    void CascadeAddAndUpdateColumnsForAllSteps(IReadOnlyList<ColumnId> columnIds, IPipeline pipeline);
}
