/*
 * Contract for a loader that exposes incremental-load settings, on top of being a loader with
 * pipeline dependencies and step data info.
 */
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderWithIncrementalLoad : ILoader, IHasDependencies<IPipeline>, IHasStepDataInfo
{
    IIncrementalLoadSettings IncrementalLoadSettings { get; }
}
