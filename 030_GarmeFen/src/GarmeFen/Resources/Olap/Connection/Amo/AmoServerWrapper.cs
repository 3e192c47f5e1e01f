/*
 * Wraps an AMO Server as IAmoServer, exposing only its connection state and disposal, both passed
 * straight through.
 */
using Microsoft.AnalysisServices;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    /// <inheritdoc />
    public class AmoServerWrapper : IAmoServer
    {
        private readonly Server server;

        public AmoServerWrapper(Server server)
        {
            this.server = server;
        }

        public bool Connected => server.Connected;
        public void Dispose() => server.Dispose();
    }
}
