/*
 * Declares two pairs of overloads that cascade column changes, each pair taking either one column
 * id or a read-only list.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public interface IChangeColumnStepCascader
    {
        /// <summary>
        /// These two work over the whole pipeline.
        /// </summary>
        void CascadeColumnChangesInPipeline(IPipeline pipeline, ColumnId columnId);
        void CascadeColumnChangesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds);
        /// <summary>
        /// These two start after a step, which is named only by its Guid and not by an IStep
        /// object.
        /// </summary>
        void CascadeColumnChangesAfterStep(IPipeline pipeline, Guid previousStepId, ColumnId columnId);
        void CascadeColumnChangesAfterStep(IPipeline pipeline, Guid previousStepId, IReadOnlyList<ColumnId> columnIds);
    }
}
