/*
 * Derives a LogicalConnectionKey from either a cube connection info or a ConnectionKey, the same
 * two inputs that ICubeItemFactory accepts.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Logging;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Connections
{
    public interface ILogicalConnectionKeyFactory
    {
        LogicalConnectionKey Create(ICubeConnectionInfo connection);
        LogicalConnectionKey Create(ConnectionKey connectionKey);
    }
}
