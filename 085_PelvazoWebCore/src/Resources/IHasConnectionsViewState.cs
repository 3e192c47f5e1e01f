/*
 * Declares a view state that also exposes the cube connections it holds.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Web.Core.Resources
{
    public interface IHasConnectionsViewState : IViewState
    {
        IEnumerable<ICubeConnectionInfo> Connections { get; }
    }
}
