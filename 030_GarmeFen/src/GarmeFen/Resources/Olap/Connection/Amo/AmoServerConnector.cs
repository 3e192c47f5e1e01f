/*
 * Opens an AMO server connection under the impersonation the caller picks and hands it back
 * wrapped as IAmoServer.
 */
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Pelvazo.Security;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    /// <inheritdoc />
    [SingleInstance(As = new[] { typeof(IAmoServerConnector) })]
    public class AmoServerConnector : IAmoServerConnector
    {
        private readonly IUserImpersonationContextFactory impersonationContextFactory;

        public AmoServerConnector(IUserImpersonationContextFactory impersonationContextFactory)
        {
            this.impersonationContextFactory = impersonationContextFactory;
        }

        public IAmoServer Connect(ConnectAsAccount impersonationType, IImpersonationCredentials? impersonationCredentials, string connectionString)
        {
            // The using declaration keeps impersonation active only until this method returns, so
            // it covers Connect; the returned wrapper holds the server and disposes it.
            using var context = impersonationContextFactory.Create(impersonationType, impersonationCredentials);
            var server = new Server();
            server.Connect(connectionString);
            return new AmoServerWrapper(server);
        }
    }
}
