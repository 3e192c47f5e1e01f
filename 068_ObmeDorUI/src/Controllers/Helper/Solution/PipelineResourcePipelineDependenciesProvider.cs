/*
 * Reports a pipeline resource's dependencies by passing its Data, the reference factory and the
 * common output step template hydrater to IPipelineDependenciesProvider. Only the ResourceId of
 * each returned reference is kept. The three collaborators are stored only so they can be
 * forwarded on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class PipelineResourcePipelineDependenciesProvider : IResourceDependenciesProvider
    {
        private readonly PipelineResource _pipelineResource;
        private readonly IPipelineDependenciesProvider _pipelineDependenciesProvider;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater _commonOutputStepTemplateReferenceHydrater;

        public PipelineResourcePipelineDependenciesProvider(
            PipelineResource pipelineResource,
            IPipelineDependenciesProvider pipelineDependenciesProvider,
            IPipelineReferenceFactory pipelineReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            _pipelineResource = pipelineResource;
            _pipelineDependenciesProvider = pipelineDependenciesProvider;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _commonOutputStepTemplateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
        }

        /// <summary>
        /// The property is expression-bodied, so each read asks the provider again. Duplicate ids
        /// returned by the provider are passed through as they are.
        /// </summary>
        public IEnumerable<Guid> Dependencies =>
            _pipelineDependenciesProvider.Dependencies(_pipelineResource.Data, _pipelineReferenceFactory, _commonOutputStepTemplateReferenceHydrater).Select(r => r.ResourceId);
    }
}
