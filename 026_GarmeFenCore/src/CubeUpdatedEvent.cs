/*
 * Immutable event naming the server and database of an updated cube; both values are stored
 * exactly as passed.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core
{
    public class CubeUpdatedEvent : ICubeUpdatedEvent
    {
        public string Server { get; }
        public string Database { get; }

        public CubeUpdatedEvent(string server, string database)
        {
            Server = server;
            Database = database;
        }
    }
}
