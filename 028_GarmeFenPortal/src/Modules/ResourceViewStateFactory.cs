using GarmeFen.Core.Resources;
using GarmeFen.Portal.ViewStates;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// The view-state factory for resource types that register none of their own (ResourceViewsModule registers it
    /// open generic): the plain <see cref="ResourceViewState{T}"/> of the resource under the given key. A state pocket
    /// keeps the same state.
    /// </summary>
    public class ResourceViewStateFactory<T> : IResourceViewStateFactory<T> where T : Resource
    {
        public IResourceViewState Create(T resource, ViewStateKey viewStateKey) => new ResourceViewState<T>(resource, viewStateKey);

        public IResourceViewState CreateForStatePocket(T resource, ViewStateKey viewStateKey, string statePocketKey) => Create(resource, viewStateKey);
    }
}
