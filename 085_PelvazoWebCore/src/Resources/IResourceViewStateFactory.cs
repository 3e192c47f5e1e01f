/*
 * Declares creation of resource view states, either under a view state key alone or tied to a
 * named state pocket. It comes in an untyped form and a typed form for one Resource subtype.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceViewStateFactory
    {
        IResourceViewState Create(Resource resource, ViewStateKey viewStateKey);
        IResourceViewState CreateForStatePocket(Resource resource, ViewStateKey viewStateKey, string statePocketKey);
    }

    /// <summary>
    /// Contravariance in T lets a factory for a base resource type be used where a factory for a
    /// derived type is expected.
    /// </summary>
    public interface IResourceViewStateFactory<in T> where T : Resource
    {
        IResourceViewState Create(T resource, ViewStateKey viewStateKey);
        IResourceViewState CreateForStatePocket(T resource, ViewStateKey viewStateKey, string statePocketKey);
    }
}
