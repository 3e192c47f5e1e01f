/*
 * Declares a single Raise call that takes a step and one column id and returns nothing.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    public interface ICalculationExpressionChangedNotifier
    {
        void Raise(IStep step, ColumnId columnId);
    }
}
