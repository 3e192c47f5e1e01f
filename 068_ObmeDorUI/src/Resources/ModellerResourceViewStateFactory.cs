/*
 * Builds a modeller view state for a resource of any type T, and treats state-pocket requests the
 * same way.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources;

internal class ModellerResourceViewStateFactory<T> : IResourceViewStateFactory<T> where T : Resource
{
    public IResourceViewState Create(T resource, ViewStateKey viewStateKey)
    {
        return new ModellerResourceViewState<T>(resource, viewStateKey);
    }

    public IResourceViewState CreateForStatePocket(T resource, ViewStateKey viewStateKey, string statePocketKey)
    {
        // The state pocket key is ignored, so each pocket gets the same kind of view state as
        // Create.
        return Create(resource, viewStateKey);
    }
}
