/*
 * Opens an Analysis Services AMO Server connection from the stored connection string while an
 * impersonation context from the same connection info is active.
 */
using Microsoft.AnalysisServices;
using ObmeDor.MigrationAssistant;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using System;

namespace ObmeDor.UI.Helper {
    internal class PelvazoServerConnectionInfoAmoServerConnectionProvider
        : IAmoServerConnectionProvider
    {
        private ISimpleServerConnectionInfo _serverConnectionInfo;

        public PelvazoServerConnectionInfoAmoServerConnectionProvider(
            ISimpleServerConnectionInfo serverConnectionInfo)
        {
            _serverConnectionInfo = serverConnectionInfo;
        }

        public Server CreateAmoServerConnection()
        {
            var server = new Server();
            // The context is disposed when the block exits, after Connect returns, and the
            // connected Server goes to the caller. If Connect throws, the context is still
            // disposed and no Server is returned.
            using(CreateImpersonationContext()) {
                server.Connect(_serverConnectionInfo.ConnectionString);

                return server;
            }
        }

        private IDisposable CreateImpersonationContext()
            => _serverConnectionInfo.CreateConnectionImpersonationContext();
    }
}
