/*
 * Lists the pipeline references that a given loader state depends on.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILoaderDependenciesProvider
{
    IEnumerable<IPipelineReferenceState> Dependencies(ILoaderState loaderState);
}
