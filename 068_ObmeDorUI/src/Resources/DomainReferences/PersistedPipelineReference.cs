/*
 * Pipeline reference over resource type T, built either from a resource's properties or from an
 * existing reference state.
 */
using System;
using System.Diagnostics;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [DebuggerDisplay("Reference to pipeline: {Name}")]
    public class PersistedPipelineReference<T> : PersistedDomainReference<T, IPipelineState, IPipelineReferenceState> where T : ModellerResource<IPipelineState>
    {
        public PersistedPipelineReference(IResourceResolver repository, ResourceProperties properties) 
            : base(repository, CreateDomainReferenceState(properties, properties.Id, properties.Name.DefaultCultureValue))
        {
        }

        /// <summary>
        /// Holds the given state object itself, so later resolutions write into the caller's state.
        /// </summary>
        public PersistedPipelineReference(IResourceResolver repository, IPipelineReferenceState referenceState) : base(repository, referenceState)
        {
        }

        /// <summary>
        /// The extended properties must be IModellerResourceProperties or the cast throws. Their
        /// domain id, the resource id and the default-culture name seed a new state without any
        /// repository lookup.
        /// </summary>
        private static IPipelineReferenceState CreateDomainReferenceState(ResourceProperties properties, Guid resourceId, string fallbackName)
        {
            return CreateDomainReferenceState(
                new DomainObjectId(((IModellerResourceProperties)properties.ExtendedProperties.Value).DomainId), 
                resourceId, 
                fallbackName);
        }

        private static IPipelineReferenceState CreateDomainReferenceState(DomainObjectId domainId, Guid resourceId, string fallbackName)
        {
            return new PipelineReferenceState(domainId, resourceId, fallbackName);
        }
    }
}
