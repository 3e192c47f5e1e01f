/*
 * Interface for reading a cube's item tree: a root item from a connection, and child items by
 * parent node id.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Presentation.CubeConfiguration
{
    public interface ICubeStructureProvider
    {
        CubeItem GetRootCubeItem(ICubeConnectionInfo connection);
        IEnumerable<CubeItem> GetChildren(string parentNodeId);
    }
}
