using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// This interface allows legacy code to inter-operate with new connections
    /// New code should never resort to legacy connection keys
    /// </summary>
    public interface IUsesConnectionKeys : IHasCubeConnections, INotifyOnExport
    {
        IEnumerable<ConnectionKey> ConnectionKeys { get; }
        /// <summary>
        /// Takes both old and new keys, so the prior key can be found before the catalogs update.
        /// </summary>
        void UpdateConnectionCatalogs(ConnectionKey oldKey, ConnectionKey newKey);
    }
}
