/*
 * Takes only a column id; no pipeline or step is passed in.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    public interface IChangeColumnInitialStepUpdater
    {
        void ChangeColumnOnInitialStep(ColumnId columnId);
    }
}
