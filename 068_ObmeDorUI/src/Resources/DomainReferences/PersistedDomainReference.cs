/*
 * Keeps a mutable reference state pointing at a persisted resource and re-resolves it through the
 * resolver on most reads. Each resolution that finds the resource writes the current resource id,
 * name and domain id back into State, so the state object, which callers may also hold, follows
 * renames and moves. IsValid, DomainId, Id, the pointer id and ResolveResource all resolve first.
 * Name and State do not, and return whatever the last resolution left.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public abstract class PersistedDomainReference<TResource, TState, TRefState> : IResourcePointer, IHasStateReference<TRefState>, IDomainObjectReference
        where TResource : Resource, IModellerResource<TState> 
        where TState : class, IDomainState
        where TRefState : class, IDomainReferenceState
    {
        private readonly IResourceResolver _repository;

        public TRefState State { get; }

        protected PersistedDomainReference(IResourceResolver repository, DomainObjectId domainId, TRefState state)
        {
            _repository = repository;
            State = state;
            RedirectToDomainId(domainId);
        }

        protected PersistedDomainReference(IResourceResolver repository, TRefState state)
        {
            _repository = repository;
            State = state;
            // Writes the state's own resource id back, so this constructor performs no lookup; the
            // first resolving read does that.
            RedirectToPersistedResource(State.ResourceId);
        }

        [CanBeNull]
        public TResource? ResolveResource()
        {
            if (UpdateReference())
            {
                try
                {
                    // Loads only after a successful resolve has updated ResourceId. A resource
                    // that resolves but is gone at load time yields null instead of an exception.
                    return _repository.LoadResource<TResource>(State.ResourceId);
                }
                catch (ObjectDoesNotExistsException)
                {
                }
            }

            return null;
        }

        public bool IsValid => UpdateReference();
        public string Name => State.Name;

        GarmeFen.Core.Localization.LocalizableString IResourcePointer.Name => new (Name);
        Guid IResourcePointer.Id
        {
            get
            {
                UpdateReference();
                return State.ResourceId;
            }
        }

        public void RedirectToPersistedResource(Guid persistedResourceId)
        {
            this.State.ResourceId = persistedResourceId;
        }

        public void RedirectToResource(ResourceProperties resourceProperties)
        {
            RedirectToPersistedResource(resourceProperties.Id);
        }

        private bool UpdateReference()
        {
            return ApplyResourceInfo(_repository.Resolve<TResource>(State.ResourceId, State.Name));
        }
        
        private bool ApplyResourceInfo(IResourceInfo resolved)
        {
            var hasin = resolved.Id.HasValue;
            if (hasin)
            {
                // A found resource overwrites all three state values. When Id has no value, the
                // state stays untouched and the caller gets false.
                State.ResourceId = resolved.Id!.Value;
                State.Name = resolved.Name;
                State.Id = resolved.DomainId;
            }
            return hasin;
        }

        private void RedirectToDomainId(DomainObjectId domainId)
        {
            State.Id = domainId;
            // Looks up by domain id alone. If nothing is found, the state keeps the given domain
            // id with its previous resource id and name.
            ApplyResourceInfo(_repository.Resolve<TResource>(domainId));
        }

        public DomainObjectId DomainId
        {
            get
            {
                UpdateReference();
                return State.Id;
            }
        }

        public DomainObjectId Id => DomainId;

        public override bool Equals(object? obj)
        {
            if (obj is not IDomainObjectReference domainObjectReference)
                return false;

            return this.DomainId.Equals(domainObjectReference.Id);
        }

        public override int GetHashCode()
        {
            return this.DomainId.GetHashCode();
        }
    }
}
