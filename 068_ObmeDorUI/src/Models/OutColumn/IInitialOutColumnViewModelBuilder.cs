/*
 * Builds the starting output column view model for one column of a step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn
{
    public interface IInitialOutColumnViewModelBuilder
    {
        IOutColumnViewModel Build(IStep step, IColumn column);
    }
}
