/*
 * Process script reference that loads and rebuilds the script on demand. Identity, validity, name,
 * ProcessScriptId, state and redirects all forward to the wrapped PersistedProcessScriptReference.
 * The hydrater and both factories are passed on so the rebuilt script can create references to
 * other scripts and pipelines.
 */
using System;
using System.Diagnostics;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [DebuggerDisplay("Reference to process script: {Name}")]
    public class ProcessScriptReference<T> : IMutableProcessScriptReference, IResourcePointer where T : ModellerResource<IMutableProcessScriptState>
    {
        /// <summary>
        /// Source of every id, name and state value below.
        /// </summary>
        private readonly PersistedProcessScriptReference<T> _persistedPipelineReference;
        private readonly IProcessScriptHydrater _hydrater;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public ProcessScriptReference(PersistedProcessScriptReference<T> reference, IProcessScriptHydrater hydrater, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _persistedPipelineReference = reference;
            _hydrater = hydrater;
            this._processScriptReferenceFactory = processScriptReferenceFactory;
            this._pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public DomainObjectId Id => _persistedPipelineReference.Id;

        public IMutableProcessScript Resolve()
        {
            var resource = _persistedPipelineReference.ResolveResource();
            if (resource == null)
                return new NullProcessScript(Name);

            // Each successful call hydrates a new script from the resource's stored state.
            return _hydrater.Hydrate(resource.Data,
                _processScriptReferenceFactory,
                _pipelineReferenceFactory);
        }

        public bool IsValid => _persistedPipelineReference.IsValid;
        /// <summary>
        /// Reading this resolves the reference, so it can update State.
        /// </summary>
        public ProcessScriptId ProcessScriptId => _persistedPipelineReference.ProcessScriptId;
        public string Name => _persistedPipelineReference.Name;
        public IMutableProcessScriptReferenceState State => _persistedPipelineReference.State;

        Guid IResourcePointer.Id => ((IResourcePointer)_persistedPipelineReference).Id;
        GarmeFen.Core.Localization.LocalizableString IResourcePointer.Name => ((IResourcePointer)_persistedPipelineReference).Name;

        public void RedirectToPersistedResource(Guid persistedResourceId)
        {
            _persistedPipelineReference.RedirectToPersistedResource(persistedResourceId);
        }

        public void RedirectToResource(ResourceProperties resourceProperties)
        {
            _persistedPipelineReference.RedirectToResource(resourceProperties);
        }

        public override bool Equals(object? obj)
        {
            // Matches any IMutableProcessScriptReference with the same domain object id, whatever
            // its class. Reading this side's Id resolves through the repository.
            return obj is IMutableProcessScriptReference pipelineReference && Id.Equals(((IDomainObjectReference)pipelineReference).Id);
        }

        public override int GetHashCode()
        {
            // Hashes the resolved domain id, which a later resolution can change.
            return Id.GetHashCode();
        }
    }
}
