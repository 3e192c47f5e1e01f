/*
 * Declares one operation that takes a pipeline, one step and a list of old-to-new column id pairs.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public interface IChangeColumnIdStepCascader
    {
        void CascadeChangeColumnId(IPipeline pipeline, ObmeDor.Core.DomainModel.Pipelines.Steps.IStep step, IReadOnlyList<(ColumnId OldColumnId, ColumnId NewColumnId)> columnMappings);
    }
}
