/*
 * Creates HasConnectionsViewState instances for resources with cube connections. A state pocket
 * key has no effect, so both creation paths give the same result.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public class HasConnectionsViewStateFactory<T> : IResourceViewStateFactory<T> where T : Resource, IHasCubeConnections
    {
        public IResourceViewState Create(T resource, ViewStateKey viewStateKey)
        {
            return new HasConnectionsViewState<T>(resource, viewStateKey);
        }

        public IResourceViewState CreateForStatePocket(T resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            return Create(resource, viewStateKey);
        }
    }
}
