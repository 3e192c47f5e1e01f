/*
 * Holds one machine's reported connection statuses with the time they were recorded; the values
 * are set only in the constructor, so each instance is a fixed snapshot.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.WebFarm
{
    public class ServerStatus
    {
        public ServerStatus(string machineName, DateTimeOffset lastUpdated, IReadOnlyCollection<ConnectionStatus> connections)
        {
            MachineName = machineName;
            LastUpdated = lastUpdated;
            Connections = connections;
        }

        public string MachineName { get; private set; }
        public DateTimeOffset LastUpdated { get; private set; }
        public IReadOnlyCollection<ConnectionStatus> Connections { get; private set; }
    }
}
