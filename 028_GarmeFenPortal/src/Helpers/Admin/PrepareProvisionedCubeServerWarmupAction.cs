/*
 * A per-organization warmup that finds the provisioned cube connection info stored for the
 * organization. When the info exists, it asks the AMO data manager for the server's storage engine
 * and then deploys the cube extension to that server. AllOrganizationsWarmupAction resolves it as
 * an IOrganizationWarmupAction inside each organization's lifetime scope, which is where the
 * organization and its cube setting come from. Any exception is logged as a warning and not
 * rethrown, unless AlwaysThrow reports true. As a result, one organization's failing cube server
 * does not stop the warmups that follow.
 */
using System;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Helpers.Admin
{
    /// <summary>
    /// A new instance is created per resolution, so each organization scope gets one bound to its
    /// own organization.
    /// </summary>
    [InstancePerDependency(As = new[] {typeof(IOrganizationWarmupAction)})]
    public class PrepareProvisionedCubeServerWarmupAction : IOrganizationWarmupAction
    {
        private readonly IOrganization _organization;
        private readonly ProvisionedCubeConnectionInfoSetting _provisionedCubeConnectionInfoSetting;
        private readonly ILogger _logger;
        private readonly GarmeFen.Resources.DataSources.ConnectionTesting.IASExtensionDeployer _cubeExtensionDeployer;
        private readonly GarmeFen.Resources.Olap.Connection.Amo.IAmoServerDataManager _amoServerDataManager;
        private readonly DefaultQueryTimeoutSeconds _defaultQueryTimeout;

        /// <summary>
        /// Initializes a new instance of a <see cref="PrepareProvisionedCubeServerWarmupAction"/> class
        /// </summary>
        /// <param name="organization">The organization whose cube server to prepare</param>
        /// <param name="provisionedCubeConnectionInfoSetting">A setting holding the cube server connection info for this organization</param>
        public PrepareProvisionedCubeServerWarmupAction(IOrganization organization,
            ProvisionedCubeConnectionInfoSetting provisionedCubeConnectionInfoSetting,
            ILogger logger,
            GarmeFen.Resources.DataSources.ConnectionTesting.IASExtensionDeployer cubeExtensionDeployer,
            GarmeFen.Resources.Olap.Connection.Amo.IAmoServerDataManager amoServerDataManager,
            DefaultQueryTimeoutSeconds defaultQueryTimeout)
        {
            _organization = organization;
            _provisionedCubeConnectionInfoSetting = provisionedCubeConnectionInfoSetting;
            _logger = logger;
            _cubeExtensionDeployer = cubeExtensionDeployer;
            _amoServerDataManager = amoServerDataManager;
            _defaultQueryTimeout = defaultQueryTimeout;
        }

        public async Task Run()
        {
            try
            {
                await PrepareProvisionedDataServer();
                
            }
            catch (Exception e) when (!e.AlwaysThrow())
            {
                // The warning carries the organization's default-culture name so the failing
                // organization can be identified.
                _logger.Warning(e, "Attempt to prepare the provisioned data server for {Organization} failed", _organization.Name.DefaultCultureValue);
            }
        }
        
        /// <summary>
        /// Warm up the provisioned data server
        /// </summary>
        private Task PrepareProvisionedDataServer()
        {
            // This is null when InitializeCubeServerConfig stored nothing, for example for a cube
            // server type other than ProvisionedAnalysisServices. The organization is then
            // skipped.
            var cubeServerConfig = _provisionedCubeConnectionInfoSetting.Value;
            if (cubeServerConfig != null)
            {
                // The default timeout is cast to int and placed in the connection string. For
                // example, a timeout of 60 gives "timeout=60;".
                var cubeServerConnection = new ProvisionedSsasConnectionInfo(cubeServerConfig, (int)_defaultQueryTimeout);
                // This call runs before deployment, and its return value is discarded.
                _amoServerDataManager.GetStorageEngine(cubeServerConnection);
                // Deployment runs under the system user context, while GetStorageEngine above runs
                // in the caller's context.
                using (new SystemUserContext())
                {
                    _cubeExtensionDeployer.Deploy(cubeServerConnection);
                }
            }
            // All the work above runs synchronously, so any exception is thrown during the call
            // itself and lands in Run's try block.
            return Task.CompletedTask;
        }
        
    }
}
