/*
 * Connects the application to an Analysis Services server: from a connection-info object it builds
 * command executors, cube version providers and connection tests, and looks up tabular workspace
 * and dataset details. Calls go down either a tabular path, built from the tabular connection
 * factory and the security configuration, or an AMO path, built from the AMO connection factory
 * and the impersonator. The injected collaborators are set once in the constructor and shared by
 * every call. Each public method builds a fresh connection provider instead of keeping a
 * connection open, and any server connection it opens directly is disposed before it returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Cryptography;
using Pelvazo.Logging;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.NameCheckers;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.ModelServers;
using ObmeDor.CubeClient;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular;
using Pelvazo.Time;
using static Pelvazo.Text.StringExtensions;
using log = Serilog.ILogger;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// Registered as one shared instance, so the class keeps no per-call state and every caller
    /// uses the same injected collaborators.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAnalysisServicesCubeServer) })]
    public class AnalysisServicesCubeServer : IAnalysisServicesCubeServer
    {
        private readonly log logger;
        private readonly IAmoServerConnectionFactory connectionFactory;
        private readonly IAmoServerImpersonator impersonator;
        private readonly IBrandingParameters brandingParameters;
        private readonly ISecurityConfiguration securityConfiguration;
        private readonly IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator;
        private readonly ITabularServerConnectionFactory tabularConnectionFactory;

        public AnalysisServicesCubeServer([NotNull] log logger, [NotNull] IAmoServerConnectionFactory connectionFactory,
            [NotNull] IAmoServerImpersonator impersonator, [NotNull] IBrandingParameters brandingParameters,
            [NotNull] ISecurityConfiguration securityConfiguration,
            [NotNull] IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator,
            [NotNull] ITabularServerConnectionFactory tabularConnectionFactory)
        {
            this.logger = logger;
            this.connectionFactory = connectionFactory;
            this.impersonator = impersonator;
            this.brandingParameters = brandingParameters;
            this.securityConfiguration = securityConfiguration;
            this.cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            this.tabularConnectionFactory = tabularConnectionFactory;
        }

        // Comes from a static instance, so the same name checker factory is returned whatever
        // server or connection is in use.
        public IModelNameCheckerFactory NameCheckerFactory => AnalysisServicesNameCheckerFactory.Instance;

        public ICubeCommandExecutor CreateCubeCommandExecutor(IAnalysisServicesServerConnectionInfo connectionInfo,
            StorageEngine storageEngine, [NotNull] IReadOnlyDatabaseOwner databaseOwner)
        {
            // Only the Tabular storage engine takes the tabular provider path; every other
            // StorageEngine value, including any added later, falls through to the AMO provider
            // with impersonation.
            if (storageEngine == StorageEngine.Tabular)
            {
                var cubeConnectionProvider = new TabularCubeConnectionProvider(CreateTabularConnectionProvider(connectionInfo));
                return cubeConnectionProvider.CreateCommandExecutor(databaseOwner);
            }
            else
            {
                var cubeConnectionProvider = new AnalysisServicesCubeConnectionProvider(CreateConnectionProvider(connectionInfo));
                return cubeConnectionProvider.CreateCommandExecutor(databaseOwner);
            }
        }

        // The version provider reads through the AMO connection provider for every storage engine,
        // with the version retrieval built over an annotation retriever.
        public ICubeVersionProvider CreateCubeVersionProvider([NotNull] IReadOnlyDatabaseOwner databaseOwner, [NotNull] IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            var cubeVersionRetriever = new CubeVersionRetriever(new AnnotationRetriever());
            var connectionProvider = CreateConnectionProvider(connectionInfo);
            return new AnalysisServicesCubeVersionProvider(cubeVersionRetriever, connectionProvider, databaseOwner);
        }

        public ICubeIdentifiersGenerator CubeIdentifiersGenerator => cubeIdentifiersGenerator;

        [NotNull]
        public ActionResult TestCubeConnection([NotNull] IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            // Any exception from connecting, reading server properties or parsing the version
            // string becomes a failed result carrying the exception message, logged only at debug
            // level.
            try
            {
                using (var server = connectionFactory.Create(connectionInfo))
                {
                    // A server that shows no roles is treated as lacking the rights to create
                    // cubes, except in PowerBI compatibility mode, where the role check is
                    // skipped.
                    if (server.Roles.Count == 0 && server.CompatibilityMode != CompatibilityMode.PowerBI)
                    {
                        return new FailedActionResult(ModelServerConnectionText.Message_InsufficientAccessToCreateCubes);
                    }

                    // This check only runs once the access check has passed, so a server that
                    // fails both reports only the access failure.
                    if (IsUnsupportedSqlServerVersion(server.Version))
                    {
                        return new FailedActionResult(ModelServerConnectionText.Message_UnsupportedSqlServerVersionForModelCreation.FormatWith(brandingParameters.ApplicationName));
                    }
                }

                // Success is reported only after the server connection has been disposed without
                // error.
                return new SuccessfulActionResult(ModelServerConnectionText.Message_SufficientAccessToCreateCubes);
            }
            catch (Exception exception)
            {
                logger.Debug(exception, "Error testing Analysis Services connection");

                return new FailedActionResult(exception.Message);
            }
        }

        // Reads the token id from a new tabular connection provider; this method opens no server
        // connection itself.
        public OAuthTokenId GetOAuthTokenId([NotNull] IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            var tabularConnectionProvider = CreateTabularConnectionProvider(connectionInfo);
            return tabularConnectionProvider.GetOauthTokenId();
        }

        // Returns the ID of the database whose name equals the model name, or null when no such
        // database exists; the connection is disposed before the value is returned.
        public string GetDatasetId([NotNull] IAnalysisServicesServerConnectionInfo connectionInfo, [NotNull] string model)
        {
            var tabularConnectionProvider = CreateTabularConnectionProvider(connectionInfo);
            using (var tabularServerConnection = tabularConnectionProvider.CreateTabularServerConnection())
            {
                return tabularServerConnection.Databases.FindByName(model)?.ID;
            }
        }

        public string GetWorkspaceName([NotNull] IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            var tabularConnectionProvider = CreateTabularConnectionProvider(connectionInfo);
            using (var tabularServerConnection = tabularConnectionProvider.CreateTabularServerConnection())
            {
                return tabularServerConnection.Name;
            }
        }

        // new Version throws on strings that are not in major.minor[.build[.revision]] form, for
        // example "15.0.2000.5" parses but "15" does not, and TestCubeConnection turns that
        // exception into a failed result.
        [NotNull]
        private static bool IsUnsupportedSqlServerVersion(string version)
        {
            var validator = new MsSqlServerVersionValidator(new Version(version));
            return validator.IsUnsupportedVersion;
        }

        // A new provider per call, combining the connection info with the shared AMO factory and
        // impersonator.
        [NotNull]
        private AmoServerConnectionProvider CreateConnectionProvider([NotNull] IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            return new AmoServerConnectionProvider(connectionInfo, connectionFactory, impersonator);
        }

        // A new provider per call, combining the connection info with the shared tabular factory
        // and security configuration.
        [NotNull]
        private ITabularServerConnectionProvider CreateTabularConnectionProvider([NotNull] IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            return new TabularServerConnectionProvider(connectionInfo, tabularConnectionFactory, securityConfiguration);
        }
    }
}
