/*
 * Collects every resource a pipeline points to. The loader's dependencies come first, followed by
 * each step's resource pointers in step order, joined lazily into one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IPipelineDependentPipelineResourcePointersProvider) })]
    public class PipelineDependentPipelineResourcePointersProvider : IPipelineDependentPipelineResourcePointersProvider
    {
        private readonly IStepResourcePointersProvider _stepResourcePointersProvider;
        private readonly ILoaderDependenciesProvider _loaderDependenciesProvider;

        public PipelineDependentPipelineResourcePointersProvider(IStepResourcePointersProvider stepResourcePointersProvider,
            ILoaderDependenciesProvider loaderDependenciesProvider)
        {
            _stepResourcePointersProvider = stepResourcePointersProvider;
            _loaderDependenciesProvider = loaderDependenciesProvider;
        }

        // The result is a deferred LINQ sequence, so both providers are called only when it is
        // enumerated, and again on every enumeration; materialize it if a stable snapshot is
        // needed.
        public IEnumerable<IResourcePointer> GetResourcePointers(IPipelineState pipeline)
        {
            return _loaderDependenciesProvider.Dependencies(pipeline.Loader)
                .Concat(pipeline.Steps.SelectMany(_stepResourcePointersProvider.GetResourcePointers));
        }
    }
}
