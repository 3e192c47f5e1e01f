/*
 * Reads server-level facts from Analysis Services through AMO: the catalog list, storage engine,
 * edition and version. Each method follows the same order: enter the connection's impersonation
 * context, create a Server, let the access-token populator set up token authentication, connect,
 * read one value, then leave both scopes. Catalogs are further filtered to those the effective
 * query user may see, which opens another connection per catalog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Text;
using ServerEdition = GarmeFen.Core.Resources.DataSources.ServerEdition;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    /// <inheritdoc />
    [SingleInstance(As = new[] { typeof(IAmoServerDataManager) })]
    public class AmoServerDataManager : IAmoServerDataManager
    {
        // Resolves the query user whose roles decide which catalogs GetCatalogs returns.
        private readonly IEffectiveQueryUserProvider _effectiveQueryUserProvider;
        // Applied to each Server before Connect, so token authentication is in place for the
        // connection.
        private readonly IAnalysisServicesAccessTokenPopulator _accessTokenPopulator;

        public AmoServerDataManager(IEffectiveQueryUserProvider effectiveQueryUserProvider,
            IAnalysisServicesAccessTokenPopulator accessTokenPopulator)
        {
            _effectiveQueryUserProvider = effectiveQueryUserProvider;
            _accessTokenPopulator = accessTokenPopulator;
        }

        public IEnumerable<IPelvazoCatalog> GetCatalogs(IServerConnectionInfo serverConnectionInfo)
        {
            try
            {
                List<IPelvazoCatalog> databases;
                using (serverConnectionInfo.CreateConnectionImpersonationContext())
                using (var server = new Server())
                {
                    _accessTokenPopulator.WithAccessTokenAuth(server, serverConnectionInfo);
                    server.Connect(serverConnectionInfo.ConnectionString);
                    // Each catalog keeps the database name plus its caption, which falls back to
                    // the name when the database has no name annotation.
                    databases = server.Databases.Cast<Database>()
                        .Select(database => (IPelvazoCatalog)new PelvazoCatalog(database.Name, database.Caption()))
                        .ToList();
                }

                // The server connection is already closed here, and the query user is resolved
                // once and reused for every catalog. The Where is deferred, so QueryUserCanAccess
                // runs per catalog only when the caller enumerates the result, after this method
                // and its try block have returned.
                var queryUser = _effectiveQueryUserProvider.QueryUser(serverConnectionInfo);
                return databases.Where(database => QueryUserCanAccess(serverConnectionInfo, database.Name, queryUser));
            }
            catch (ArgumentException ex)
            {
                // ArgumentException is reported as an invalid connection string and must stay
                // before the general catch; the general catch also passes the localized text as
                // the technical message.
                Log.Warning(ex, "Error fetching catalogs from {Server}", serverConnectionInfo.Server);
                var localizedMessage = OlapText.DataSourceConnectionFailed.FormatWith(serverConnectionInfo.Server);
                throw new CubeConnectionFailedException("Connection to cube server failed - invalid connection string", localizedMessage,
                    inner: ex);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Error fetching catalogs from {Server}", serverConnectionInfo.Server);
                var localizedMessage = OlapText.DataSourceConnectionFailed.FormatWith(serverConnectionInfo.Server);
                throw new CubeConnectionFailedException("Connection to cube server failed", localizedMessage,
                    technicalMessage: localizedMessage, inner: ex);
            }
        }

        public StorageEngine GetStorageEngine(ISimpleServerConnectionInfo serverConnectionInfo)
        {
            ServerMode serverMode;
            using (serverConnectionInfo.CreateConnectionImpersonationContext())
            using (var server = new Server())
            {
                _accessTokenPopulator.WithAccessTokenAuth(server, serverConnectionInfo);
                server.Connect(serverConnectionInfo.ConnectionString);
                serverMode = server.ServerMode;
                server.Disconnect();
            }

            // Only ServerMode.Tabular maps to Tabular; every other mode is reported as Ssas.
            return serverMode == ServerMode.Tabular ? StorageEngine.Tabular : StorageEngine.Ssas;
        }

        public ServerEdition GetServerEdition(ISimpleServerConnectionInfo serverConnectionInfo)
        {
            Microsoft.AnalysisServices.ServerEdition serverEdition;
            using (serverConnectionInfo.CreateConnectionImpersonationContext())
            using (var server = new Server())
            {
                _accessTokenPopulator.WithAccessTokenAuth(server, serverConnectionInfo);
                server.Connect(serverConnectionInfo.ConnectionString);
                serverEdition = server.Edition;
                server.Disconnect();
            }

            // ConvertByName maps the AMO edition onto the local ServerEdition, with
            // ServerEdition.Unknown as its second argument.
            return serverEdition.ConvertByName(ServerEdition.Unknown);
        }

        public Version GetServerVersion(ISimpleServerConnectionInfo serverConnectionInfo)
        {
            string serverVersion;
            using (serverConnectionInfo.CreateConnectionImpersonationContext())
            using (var server = new Server())
            {
                _accessTokenPopulator.WithAccessTokenAuth(server, serverConnectionInfo);
                server.Connect(serverConnectionInfo.ConnectionString);
                serverVersion = server.Version;
                server.Disconnect();
            }

            return new Version(serverVersion);
        }

        /// <summary>
        ///     Like other solutions, Pelvazo will only show databases the query user has access to.
        ///     This one connects per database and requires network calls so is slower.
        /// </summary>
        private static bool QueryUserCanAccess(IServerConnectionInfo serverConnectionInfo, string catalogName, QueryUser queryUser)
        {
            ISecurityAnnotationInfo securityAnnotationInfo;
            try
            {
                // Builds connection info for this one catalog and asks an AMO data manager for its
                // security annotations; a failed fetch hides the catalog, while other exceptions
                // are not caught here.
                var amoConnectionStringFactory = new DatabaseConnectionInfo(serverConnectionInfo, catalogName);
                var catalogDataManager = AmoDataManagerFactory.CreateAmoDataManager(amoConnectionStringFactory);
                securityAnnotationInfo = catalogDataManager.FetchSecurityAnnotationInfoNoLogging();
            }
            catch (FetchSecurityAnnotationsFailedException)
            {
                return false;
            }

            // With no security annotation every user sees the catalog; otherwise the query user
            // needs at least one role from it.
            return !securityAnnotationInfo.SecurityAnnotationExists ||
                   securityAnnotationInfo.UserRoles(queryUser).Any();
        }
    }
}
