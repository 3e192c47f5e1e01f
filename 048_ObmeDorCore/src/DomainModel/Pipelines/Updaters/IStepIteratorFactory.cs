/*
 * Declares creating a step iterator keyed on a previous step id.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IStepIteratorFactory
    {
        IStepIterator CreateStepIterator(Guid previousStepId);
    }
}
