/*
 * Process script reference over resource type T, built from resource properties or from an
 * existing state, that also exposes its domain id as a ProcessScriptId.
 */
using System;
using System.Diagnostics;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [DebuggerDisplay("Reference to process script: {Name}")]
    public class PersistedProcessScriptReference<T> : PersistedDomainReference<T, IMutableProcessScriptState, IMutableProcessScriptReferenceState> where T : ModellerResource<IMutableProcessScriptState>
    {
        public PersistedProcessScriptReference(IResourceResolver repository, ResourceProperties properties)
            : base(repository, CreateDomainReferenceState(properties, properties.Id, properties.Name.DefaultCultureValue))
        {
        }

        public PersistedProcessScriptReference(IResourceResolver repository, IMutableProcessScriptReferenceState state) : base(repository, state)
        {
        }

        /// <summary>
        /// Throws InvalidCastException unless the extended properties are
        /// IModellerResourceProperties. The new state takes their domain id, the resource id and
        /// the default-culture name, and stays unresolved until the first resolving read.
        /// </summary>
        private static IMutableProcessScriptReferenceState CreateDomainReferenceState(ResourceProperties properties, Guid resourceId, string fallbackName)
        {
            return CreateDomainReferenceState(
                new DomainObjectId(((IModellerResourceProperties)properties.ExtendedProperties.Value).DomainId), 
                resourceId, 
                fallbackName);
        }

        private static IMutableProcessScriptReferenceState CreateDomainReferenceState(DomainObjectId domainId, Guid resourceId, string fallbackName)
        {
            return new MutableProcessScriptReferenceState(domainId, resourceId, fallbackName);
        }

        /// <summary>
        /// Reading DomainId resolves the reference first, so when the resource is found the id
        /// reflects the repository's current domain id for it.
        /// </summary>
        public ProcessScriptId ProcessScriptId => new ProcessScriptId((Guid)DomainId);
    }
}
