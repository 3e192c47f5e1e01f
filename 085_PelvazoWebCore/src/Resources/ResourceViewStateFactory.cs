using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// The plain view-state factory for resources whose view needs no state of its own (068's ModellerPlugin registers
    /// solution and common pipeline definition resources with it; no file held it): each view gets a
    /// <see cref="ResourceViewState{T}"/> of the resource, with or without a state pocket.
    /// </summary>
    public class ResourceViewStateFactory<T> : IResourceViewStateFactory<T> where T : Resource
    {
        public IResourceViewState Create(T resource, ViewStateKey viewStateKey) => new ResourceViewState<T>(resource, viewStateKey);

        public IResourceViewState CreateForStatePocket(T resource, ViewStateKey viewStateKey, string statePocketKey) => Create(resource, viewStateKey);
    }
}
