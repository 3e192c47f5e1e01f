/*
 * Opens Analysis Services connections through AMO. Create makes a new server object of the
 * requested type, connects it with a connection string built from the connection info, optionally
 * joining the given session, and returns it connected. The factory holds no state, which lets it
 * be registered as one shared instance.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace ObmeDor.Ssas.Common
{
    [SingleInstance(As = new[] { typeof(IAmoServerConnectionFactory) })]
    public class AmoServerConnectionFactory : IAmoServerConnectionFactory
    {
        public T Create<T>(IAnalysisServicesServerConnectionInfo connectionInfo)
            where T : Microsoft.AnalysisServices.Core.Server, new()
        {
            // Passes a null session id to the overload below.
            return Create<T>(connectionInfo, null);
        }

        public T Create<T>(IAnalysisServicesServerConnectionInfo connectionInfo, string sessionId)
            where T : Microsoft.AnalysisServices.Core.Server, new()
        {
            var server = new T();
            server.Connect(ConnectionString(connectionInfo), sessionId);
            return server;
        }

        /// <summary>
        /// Names the server and, where an account is given, connects as that account; otherwise the process's own
        /// Windows account connects.
        /// </summary>
        public static string ConnectionString(IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            // For example, server "srv", user "u", password "p" and timeout 30 give "Data
            // Source=srv;User ID=u;Password=p;Timeout=30".
            var parts = new List<string> { "Data Source=" + connectionInfo.Server };
            // With an empty or null user name, no credentials are written, even if a password is
            // set.
            if (!string.IsNullOrEmpty(connectionInfo.UserName))
            {
                parts.Add("User ID=" + connectionInfo.UserName);
                parts.Add("Password=" + connectionInfo.Password);
            }

            // A zero or negative timeout leaves the Timeout part out entirely.
            if (connectionInfo.Timeout > 0)
            {
                parts.Add("Timeout=" + connectionInfo.Timeout);
            }

            return string.Join(";", parts);
        }
    }
}
