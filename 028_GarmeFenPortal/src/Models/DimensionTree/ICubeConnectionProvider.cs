/*
 * Resolves the cube connection to use for a dimension tree from its connection info.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    public interface ICubeConnectionProvider
    {
        ICubeConnectionInfo Connection(DimensionTreeConnectionInfo connectionInfo);
    }
}
