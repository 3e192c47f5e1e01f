// Stand-in for Microsoft.AnalysisServices.Core (SSAS client object model base, not served), written from this code
// base's callers: the server connection both AMO and TOM servers derive from. No Analysis Services instance is
// reachable from here, so Connect fails the way a client does when no server answers (ConnectionException); the
// server's properties stay as plain in-memory values.
using System;

namespace Microsoft.AnalysisServices.Core
{
    public abstract class Server : IDisposable
    {
        public string Name { get; set; }
        public string ID { get; set; }
        public string ConnectionString { get; private set; }
        public string SessionID { get; set; }
        public bool Connected { get; private set; }
        public string Version { get; set; }
        public string ProductName { get; set; }
        public ServerEdition Edition { get; set; }
        public ServerMode ServerMode { get; set; }

        /// <summary>Comma-separated compatibility levels the server accepts.</summary>
        public string SupportedCompatibilityLevels { get; set; } = string.Empty;
        public int DefaultCompatibilityLevel { get; set; }

        /// <summary>The token sent instead of a user name/password; OnAccessTokenExpired gives the next one.</summary>
        public Microsoft.AnalysisServices.AccessToken AccessToken { get; set; }
        public Func<Microsoft.AnalysisServices.AccessToken, Microsoft.AnalysisServices.AccessToken> OnAccessTokenExpired { get; set; }

        public void Connect(string connectionString)
        {
            Connect(connectionString, null);
        }

        public void Connect(string connectionString, string sessionId)
        {
            ConnectionString = connectionString;
            SessionID = sessionId;
            Name = DataSourceOf(connectionString);
            // No Analysis Services host is here to answer.
            throw new ConnectionException(
                $"A connection cannot be made to '{Name}'. Ensure that the server is running.");
        }

        public void Disconnect()
        {
            Disconnect(true);
        }

        public void Disconnect(bool endSession)
        {
            Connected = false;
            if (endSession)
            {
                SessionID = null;
            }
        }

        public void CancelSession(string sessionId)
        {
            if (!Connected)
            {
                throw new ConnectionException("The server is not connected.");
            }
        }

        /// <summary>Runs an XMLA command on the server.</summary>
        public XmlaResultCollection Execute(string command)
        {
            if (!Connected)
            {
                throw new ConnectionException("The server is not connected.");
            }

            return new XmlaResultCollection();
        }

        public void Dispose()
        {
            Disconnect(true);
        }

        private static string DataSourceOf(string connectionString)
        {
            foreach (var part in (connectionString ?? string.Empty).Split(';'))
            {
                var pair = part.Split(new[] { '=' }, 2);
                if (pair.Length == 2)
                {
                    var key = pair[0].Trim();
                    if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase) ||
                        key.Equals("DataSource", StringComparison.OrdinalIgnoreCase))
                    {
                        return pair[1].Trim();
                    }
                }
            }

            return connectionString;
        }
    }
}
