/*
 * Gives scoped access to a model's date pipeline: HasDatePipeline reports whether one exists, and
 * the RunForDatePipeline overloads pass it to caller work, returning a result or not.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Resources
{
    public interface ISimpleModelDatePipelineContext
    {
        bool HasDatePipeline { get; }
        T RunForDatePipeline<T>(Func<IPipeline<IFromDateSettingsLoader>, T> work);
        void RunForDatePipeline(Action<IPipeline<IFromDateSettingsLoader>> work);
    }
}
