/*
 * Declares removal cascades for one column id or a list, with the pipeline passed last.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public interface IRemoveColumnsStepCascader
    {
        /// <summary>
        /// previousStepId is nullable, so a caller may pass no step at all.
        /// </summary>
        void CascadeRemoveColumn(ColumnId columnId, Guid? previousStepId, IPipeline pipeline);
        void CascadeRemoveColumns(IReadOnlyList<ColumnId> columnIds, Guid? previousStepId, IPipeline pipeline);
    }
}
