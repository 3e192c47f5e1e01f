/*
 * Makes a cube item either from a cube connection info or from a bare connection key.
 * ILogicalConnectionKeyFactory accepts the same two inputs.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Logging;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Connections
{
    public interface ICubeItemFactory
    {
        ICubeItem CreateCubeItem(ICubeConnectionInfo connectionInfo);

        ICubeItem CreateCubeItem(ConnectionKey connectionKey);
    }
}
