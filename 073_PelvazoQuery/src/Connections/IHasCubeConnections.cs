using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Use Connections for export notification and AccessibleConnections for picking; they differ
    /// when a connection is inaccessible.
    /// </summary>
    public interface IHasCubeConnections
    {
        /// <summary>
        /// All cube connections, including connections that are not accessible.
        /// This provides a way for us to call the INotifyOnExport for ConnectionPickers.
        /// If you're looking for a list of possible connections, use AccessibleConnections.
        /// </summary>
        IEnumerable<ICubeConnectionInfo> Connections { get; }

        /// <summary>
        /// The candidates to show in a ConnectionPicker
        /// </summary>
        IEnumerable<ICubeConnectionInfo> AccessibleConnections { get; }
    }
}
