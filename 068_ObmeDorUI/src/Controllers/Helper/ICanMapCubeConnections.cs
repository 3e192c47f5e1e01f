/*
 * Maps cube connections for the given resource references, then saves them.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper {
    public interface ICanMapCubeConnections {
        void MapCubeConnectionsAndSave(IEnumerable<IResourceReference> resources);
    }
}
