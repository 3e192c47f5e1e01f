/*
 * Returns the specific output column factory to use for a given step and column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn
{
    public interface ISpecificOutColumnViewModelFactoryProvider
    {
        ISpecificOutColumnViewModelFactory Create(IStep step, IColumn column);
    }
}
