/*
 * Wraps one Analysis Services connection that holds both an AMO and a TOM server object and
 * connects only the one that matches the storage engine. Connect builds both objects inside the
 * server's impersonation context, applies access-token auth, builds a user connection string,
 * connects and records the connect time. RefreshIfStale and Refresh use that time to drop and
 * rebuild the connection. Database, cube and perspective lookups go through the AMO server, while
 * the model comes from the TOM server. Dispose releases both server objects on background threads.
 */
using Microsoft.AnalysisServices;
using Serilog;
using System;
using System.Threading;
using Tabular = Microsoft.AnalysisServices.Tabular;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace Pelvazo.Olap.Adomd
{
    /// <summary>AMO and TOM resource that manages an <i>AMO Server</i> and a <i>TOM Server</i> Object</summary>
    public class ASServer : IDisposable
    {
        private readonly IDatabaseConnectionInfo _connectionInfo;
        private readonly bool _connectionUserCubeSecurity;
        private readonly IAnalysisServicesAccessTokenPopulator _analysisServicesAccessTokenPopulator;
        /// <summary>
        /// Set only when a connection string was built, so an instance that never connected keeps
        /// DateTime.MinValue and RefreshIfStale always finds it stale.
        /// </summary>
        private DateTime _connectTime;
        private Server _amoServer;
        private Database _amoDatabase;
        private Tabular.Server _tomServer;

        /// <param name="databaseConnectionInfo">The Database Connection Info containing the server connection info to use</param>
        /// <param name="connectionUserCubeSecurity">True to enable user cube security on connections</param>
        /// <param name="analysisServicesAccessTokenPopulator">An instance of <see cref="IAnalysisServicesAccessTokenPopulator"/> to simulate impersonation</param>
        public ASServer(IDatabaseConnectionInfo databaseConnectionInfo, bool connectionUserCubeSecurity, IAnalysisServicesAccessTokenPopulator analysisServicesAccessTokenPopulator)
        {
            _connectionInfo = databaseConnectionInfo;
            _connectionUserCubeSecurity = connectionUserCubeSecurity;
            _analysisServicesAccessTokenPopulator = analysisServicesAccessTokenPopulator;
            // Connect and Server read this field, while Refresh reads the connection info's value
            // directly.
            StorageEngine = _connectionInfo.StorageEngine;
        }

        public void Connect()
        {
            // The using block keeps the impersonation context open for the whole create,
            // authenticate and connect sequence and disposes it afterwards.
            using (_connectionInfo.ServerConnectionInfo.CreateConnectionImpersonationContext())
            {
                _amoServer = new Server();
                _tomServer = new Tabular.Server();
                // The AMO object always gets token auth; the TOM object gets it only for Tabular,
                // the only case in which it is connected.
                _analysisServicesAccessTokenPopulator.WithAccessTokenAuth(_amoServer, _connectionInfo.ServerConnectionInfo);
                if (StorageEngine == StorageEngine.Tabular)
                {
                    _analysisServicesAccessTokenPopulator.WithAccessTokenAuth(_tomServer, _connectionInfo.ServerConnectionInfo);
                }
                // Tabular always connects with user cube security; for example, flag false with
                // Tabular gives true, and flag false with any other engine stays false.
                var connectionUserCubeSecurity = _connectionUserCubeSecurity || StorageEngine == StorageEngine.Tabular;
                Log.Logger.Verbose("making new Amo connection to: {Server}/{DatabaseName}", _connectionInfo.Server,
                    _connectionInfo.DatabaseName);
                var connectionString =
                    StaticASConnectionStringBuilder.Instance.UserConnectionString(_connectionInfo, connectionUserCubeSecurity);
                // With no connection string, neither server is connected and _connectTime keeps
                // its previous value.
                if (connectionString is not null)
                {
                    if (StorageEngine == StorageEngine.Tabular)
                    {
                        _tomServer.Connect(connectionString);
                    }
                    else
                    {
                        _amoServer.Connect(connectionString);
                    }
                    _connectTime = DateTime.Now;
                }
            }
        }

        #region Connection Attributes

        /// <summary>
        /// Reports the state of whichever server matches the storage engine.
        /// </summary>
        public bool Connected => Server.Connected;

        /// <summary>Refresh the connection if it was made more than a minute ago</summary>
        public void RefreshIfStale()
        {
            // Connected at 10:00:00 and called at 10:01:05 gives 65 s, which is more than 60, so
            // it refreshes; exactly 60 s does not.
            if (DateTime.Now - _connectTime > TimeSpan.FromSeconds(_staleAgeSeconds))
            {
                Refresh();
            }
        }

        /// <summary>
        /// Only the engine's current server is disposed, in the background; Connect then replaces
        /// both fields with new objects.
        /// </summary>
        public void Refresh()
        {
            if (_connectionInfo.StorageEngine == StorageEngine.Tabular)
            {
                DisposeServer(_tomServer);
            }
            else
            {
                DisposeServer(_amoServer);
            }
            Connect();
        }

        #endregion

        #region Connection Objects

        /// <summary>
        /// Exposed as the shared Core base type so callers can use either server without checking
        /// the engine.
        /// </summary>
        public Microsoft.AnalysisServices.Core.Server Server => StorageEngine == StorageEngine.Tabular ? TomServer : AmoServer;
        public Server AmoServer => _amoServer;

        public Tabular.Server TomServer => _tomServer;

        public Database AmoDatabase
        {
            get
            {
                // Looked up on every access rather than reused, so each call reflects the server's
                // current database collection.
                _amoDatabase = _amoServer.Databases.GetByName(_connectionInfo.DatabaseName);
                return _amoDatabase;
            }
        }

        public Cube GetCubeOrPerspective(string cubeName)
        {
            var perspective = Perspective(cubeName);
            // Perspectives are tried first; when one is found, its owning cube is returned,
            // otherwise the name is looked up as a cube.
            return perspective is not null ? perspective.Parent : Cube(cubeName);
        }

        public Cube Cube(string cubeName)
        {
            return AmoDatabase.Cubes.FindByName(cubeName);
        }

        public Tabular.Model Model => TomDatabase.Model;

        public Tabular.Database TomDatabase => _tomServer.Databases.GetByName(_connectionInfo.DatabaseName);
        public Perspective Perspective(string perspectiveName)
        {
            // A name that matches a cube is never searched as a perspective, and the search runs
            // only when the database exists; each AmoDatabase use repeats the lookup.
            return Cube(perspectiveName) is null && AmoDatabase is not null ? GetPerspective(AmoDatabase, perspectiveName) : null;
        }

        private static Perspective GetPerspective(Database database, string perspectiveName)
        {
            // The first cube in collection order with a matching perspective wins; null is
            // returned when no cube has one.
            foreach (Cube cubeObj in database.Cubes)
            {
                var perspective = cubeObj.Perspectives.FindByName(perspectiveName);
                if (perspective is not null)
                {
                    return perspective;
                }
            }
            return null;
        }
        #endregion
        #region Class Overrides

        public void Dispose()
        {
            // Both objects are released whatever the storage engine is.
            DisposeServer(_amoServer);
            DisposeServer(_tomServer);
        }

        private static void DisposeServer(Server server)
        {
            // Runs on a new thread so the caller doesn't wait on the server; any exception,
            // including one from a null server, is swallowed inside the thread.
            new Thread(s =>
            {
                try
                {
                    ((Server)s).Dispose();
                }
                catch { }
            }).Start(server);
        }

        private static void DisposeServer(Tabular.Server server)
        {
            new Thread(s =>
            {
                try
                {
                    ((Tabular.Server)s).Dispose();
                }
                catch { }
            }).Start(server);
        }
        #endregion

        /// <summary>
        /// Age in seconds beyond which RefreshIfStale reconnects.
        /// </summary>
        private const int _staleAgeSeconds = 60;

        public StorageEngine StorageEngine;
    }
}
