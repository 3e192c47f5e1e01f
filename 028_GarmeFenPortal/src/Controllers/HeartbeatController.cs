/*
 * Serves an anonymous heartbeat endpoint that reports startup status and probes three dependencies
 * at once. It fetches the application's external URL over HTTP, reads the application database's
 * server version, and connects to a provisioned cube server when one is configured. Ping starts
 * all three probes concurrently, waits for them together, and wraps their ConnectionTestResult
 * values with the startup status in a HeartbeatResult. The shared ConnectionTimeout bounds both
 * the HTTP client built by HeartbeatHttpClientFactory and the cube connection. HeartbeatResult
 * folds the probes into a single pong or failure string, and a null result counts as passing.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Http;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Admin;
using GarmeFen.Resources.Olap.Connection.Amo;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Threading.Tasks;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

#pragma warning disable SWAG0002 // Use 'System.TimeSpan' timeout overloads instead

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(LowLogLevel = true)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class HeartbeatController : Controller
    {
        private readonly ISqlServerConnectionInfoProvider _sqlServerConnectionInfoProvider;
        private readonly IAmoServerConnector _amoServerConnector;
        private readonly IOrganizationSettingFactory _organizationSettingFactory;
        private readonly IOrganizations _organizations;
        private readonly ExternalUrl _externalUrl;
        private readonly ILogger _logger;
        private readonly AppStartupStatus _appStartupStatus;
        private readonly IHeartbeatHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Static and shared: HeartbeatHttpClientFactory reads it for the HTTP client timeout, and
        /// TestCubeServerConnection passes its seconds to the cube connection info.
        /// </summary>
        public static TimeSpan ConnectionTimeout = TimeSpan.FromSeconds(10);

        public HeartbeatController(
            ISqlServerConnectionInfoProvider sqlServerConnectionInfoProvider,
            IAmoServerConnector amoServerConnector,
            IOrganizationSettingFactory organizationSettingFactory,
            IOrganizations organizations,
            ExternalUrl externalUrl,
            ILogger logger,
            AppStartupStatus appStartupStatus,
            IHeartbeatHttpClientFactory httpClientFactory)
        {
            _sqlServerConnectionInfoProvider = sqlServerConnectionInfoProvider;
            _amoServerConnector = amoServerConnector;
            _organizationSettingFactory = organizationSettingFactory;
            _organizations = organizations;
            _externalUrl = externalUrl;
            _logger = logger;
            _appStartupStatus = appStartupStatus;
            _httpClientFactory = httpClientFactory;
        }

        [PelvazoRoute("Heartbeat", AllowAnonymous = true, AllowPreStartup = true)]
        public async Task<JsonNetResult<HeartbeatResult>> Ping(CancellationToken cancellationToken = default)
        {
            // The HTTP probe is already asynchronous, while the database and cube probes block, so
            // they run on pool threads; the token given to Task.Run only stops a probe that has
            // not started yet.
            var (applicationLoadingResult, applicationDatabaseResult, cubeServerResult) = await (
                TestApplicationLoading(cancellationToken),
                Task.Run(TestApplicationDatabaseConnection, cancellationToken),
                Task.Run(TestCubeServerConnection, cancellationToken)).WhenAll().ConfigureAwait(continueOnCapturedContext: false);

            return JsonNetResult.Create(new HeartbeatResult(_appStartupStatus.Status,
                applicationLoadingResult,
                applicationDatabaseResult,
                cubeServerResult));
        }

        private async Task<ConnectionTestResult> TestApplicationLoading(CancellationToken cancellationToken)
        {
            // Probe failures never escape: any exception, including a timeout or cancellation,
            // becomes a failed result with a fixed message and a logged warning.
            try
            {
                using (var httpClient = _httpClientFactory.CreateClient())
                {
                    var response = await httpClient.SendAsync(
                        new HttpRequestMessage(HttpMethod.Get, (string)_externalUrl), cancellationToken)
                        .ConfigureAwait(false);

                    // Only a 2xx final status passes; the handler follows redirects first, so a
                    // redirect to a working page still passes.
                    return response.IsSuccessStatusCode ? ConnectionTestResult.Pass
                        : new ConnectionTestResult("Could not load the application.");
                }
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, "An exception was thrown when attempting to load the application");
                return new ConnectionTestResult("An exception was thrown when attempting to load the application");
            }
        }

        private ConnectionTestResult TestApplicationDatabaseConnection()
        {
            // Passes when the provider reports a non-empty server version; a null or empty version
            // is treated as a failed connection.
            return !_sqlServerConnectionInfoProvider.ServerVersion.IsNullOrEmpty() ? ConnectionTestResult.Pass
                : new ConnectionTestResult("Could not connect to the application database.");
        }

        private ConnectionTestResult TestCubeServerConnection()
        {
            var provisionedCubeConnectionInfo = GetProvisionedCubeConnectionInfo();

            // No provisioned cube is configured: null is returned, so HeartbeatResult treats the
            // cube check as passed and the cube result stays null.
            if (provisionedCubeConnectionInfo == null)
            {
                return null;
            }

            try
            {
                // With the default ten-second timeout this passes 10.
                var connectionInfo = new ProvisionedSsasConnectionInfo(provisionedCubeConnectionInfo, ConnectionTimeout.Seconds);

                using (var connection = _amoServerConnector.Connect(connectionInfo.ConnectAsAccount.ToImpersonationType(),
                    connectionInfo.ImpersonationCredentials,
                    connectionInfo.ConnectionString))
                {
                    // The connection is disposed on every path, after Connected is read.
                    return connection.Connected ? ConnectionTestResult.Pass
                        : new ConnectionTestResult("Could not connect to the provisioned cube server.");
                }
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, "An exception was thrown when attempting to connect to the provisioned cube server");
                return new ConnectionTestResult("An error occurred when attempting to connect to the provisioned cube server.");
            }
        }

        private ProvisionedCubeConnectionInfo GetProvisionedCubeConnectionInfo()
        {
            // Runs the organization list through SingleOrNoneIfMore, looks up the
            // ProvisionedCubeConnectionInfoSetting for the resulting organization, and returns its
            // Value, or null when OrNull yields nothing.
            return _organizations.AllOrganizations
                .SingleOrNoneIfMore()
                .Select(organization => _organizationSettingFactory.GetSetting<ProvisionedCubeConnectionInfoSetting>(organization.TypedId))
                .OrNull()?.Value;
        }
    }

    /// <summary>
    /// Registered once as IHeartbeatHttpClientFactory, so all heartbeat requests share the named
    /// client configuration.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHeartbeatHttpClientFactory) })]
    public class HeartbeatHttpClientFactory : GarmeFen.Core.Http.HttpClientFactory, IHeartbeatHttpClientFactory
    {
        private const string ClientName = "HeartbeatClient";

        protected override void AddHttpClient(Microsoft.Extensions.DependencyInjection.IServiceCollection services)
        {
            // The named client gets ConnectionTimeout as its timeout and a handler that follows
            // redirects.
            services.AddHttpClient(ClientName,
                httpClient => { httpClient.Timeout = HeartbeatController.ConnectionTimeout; })
                .ConfigurePrimaryHttpMessageHandler(_ => new HttpClientHandler { AllowAutoRedirect = true });
        }

        // Hides the base CreateClient with a version that always asks for the heartbeat's named
        // client.
        public new HttpClient CreateClient()
        {
            return base.CreateClient(ClientName);
        }
    }

    public class HeartbeatResult
    {
        public HeartbeatResult(InitializationStatus applicationInitializationStatus,
            ConnectionTestResult applicationLoadingStatus,
            ConnectionTestResult applicationDatabaseStatus,
            ConnectionTestResult cubeServerStatus)
        {
            ApplicationInitializationStatus = applicationInitializationStatus;
            ApplicationLoadingStatus = applicationLoadingStatus;
            ApplicationDatabaseStatus = applicationDatabaseStatus;
            CubeServerStatus = cubeServerStatus;
        }

        public InitializationStatus ApplicationInitializationStatus { get; }

        /// <summary>
        /// Example: loading and database pass and the cube result is null because no cube is
        /// provisioned, so the value is pong; any single failed check gives heartbeat test failure.
        /// </summary>
        public string HeartbeatResponse =>
            ConnectionTestPassed(ApplicationLoadingStatus) &&
            ConnectionTestPassed(ApplicationDatabaseStatus) &&
            ConnectionTestPassed(CubeServerStatus) ? "pong" : "heartbeat test failure";

        public ConnectionTestResult ApplicationLoadingStatus { get; }

        public ConnectionTestResult ApplicationDatabaseStatus { get; }

        public ConnectionTestResult CubeServerStatus { get; }

        private static bool ConnectionTestPassed(ConnectionTestResult testResult)
        {
            // A null result means the check was skipped, and it counts as passing.
            return testResult is null || testResult.Connected;
        }
    }

    public class ConnectionTestResult
    {
        /// <summary>
        /// Shared passing instance with Connected true and an empty message; the public constructor
        /// only ever builds failures.
        /// </summary>
        public static readonly ConnectionTestResult Pass = new ConnectionTestResult();

        public ConnectionTestResult(string message)
        {
            Connected = false;
            Message = message;
        }

        private ConnectionTestResult()
        {
            Connected = true;
            Message = string.Empty;
        }

        public bool Connected { get; }

        public string Message { get; }
    }
}
