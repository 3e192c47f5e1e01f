/*
 * Removes a list of column ids from one given step, rather than from a whole pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    public interface IRemoveColumnsStepUpdater
    {
        void RemoveColumns(IStep currentStep, IReadOnlyList<ColumnId> columnIds);
    }

}
