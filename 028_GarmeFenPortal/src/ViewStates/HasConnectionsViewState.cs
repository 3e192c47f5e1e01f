/*
 * Resource view state for any resource with cube connections. Its Connections property reads them
 * from the resource on each access.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;


namespace GarmeFen.Portal.ViewStates
{
    public class HasConnectionsViewState<T> : ResourceViewState<T>, IHasConnectionsViewState where T : Resource, IHasCubeConnections
    {
        public HasConnectionsViewState(T resource, ViewStateKey viewStateKey) : base(resource, viewStateKey)
        {
        }

        public IEnumerable<ICubeConnectionInfo> Connections => Resource.Connections;
    }
}
