/*
 * Builds pipeline reference states from a pipeline, an existing reference or a bare domain id,
 * looking up the pipeline's resource in the repository where needed.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Resources.DomainReferences
{
    /// <summary>
    /// Autofac creates a new instance for each dependency that asks for one.
    /// </summary>
    [InstancePerDependency]
    public class PipelineReferenceStateFactory : IPipelineReferenceStateFactory
    {
        private readonly IRepository _repository;

        public PipelineReferenceStateFactory(IRepository repository)
        {
            this._repository = repository;
        }

        public IPipelineReferenceState CreateReferenceState(IPipeline pipeline)
        {
            var resourceInfo = _repository.Resolve<PipelineResource>(pipeline.Id);
            // A missing resource gives Guid.Empty as the resource id and falls back to the
            // pipeline's default-culture display name.
            return new PipelineReferenceState(pipeline.Id, resourceInfo.Id ?? Guid.Empty, resourceInfo.Name ?? pipeline.Name.Display.DefaultCultureValue);
        }

        public IPipelineReferenceState CreateReferenceState(IPipelineReference pipelineReference)
        {
            if (pipelineReference is IHasStateReference<IPipelineReferenceState> statefulPipelineReference)
            {
                // Returns the reference's own state object, so changes to it affect that
                // reference.
                return statefulPipelineReference.State;
            }

            return new PipelineReferenceState(((IDomainObjectReference)pipelineReference).Id, Guid.Empty, pipelineReference.Name);
        }

        public IPipelineReferenceState CreateReferenceState(DomainObjectId pipelineId)
        {
            var resourceInfo = _repository.Resolve<PipelineResource>(pipelineId);
            // Unlike the pipeline overload, the name falls back to an empty string.
            return new PipelineReferenceState(pipelineId, resourceInfo.Id ?? Guid.Empty, resourceInfo.Name ?? string.Empty);
        }
    }
}
