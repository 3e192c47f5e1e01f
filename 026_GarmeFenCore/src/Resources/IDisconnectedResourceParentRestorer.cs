/*
 * Restores parents for the children under the given root DisconnectedResourceItem entries,
 * returning nothing.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public interface IDisconnectedResourceParentRestorer
    {
        void RestoreParentsForChildren(IEnumerable<DisconnectedResourceItem<Resource>> rootResources);
    }
}
