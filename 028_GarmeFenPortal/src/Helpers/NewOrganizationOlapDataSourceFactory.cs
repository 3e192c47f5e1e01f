/*
 * Handles the analysis-server part of setting up a new organization: it builds an OLAP data source
 * from the cube server config and tests its connection. It reports cube server support only, and
 * licensing depends on the reporting feature. When no cube server is configured, both methods
 * treat it as nothing to do.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using GarmeFen.Resources.DataSources;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.DataSource;
using Pelvazo.Web.Core.Resources.DataSource;
using Pelvazo.Threading.Tasks;

namespace GarmeFen.Portal.Helpers
{
    public class NewOrganizationOlapDataSourceFactory : INewOrganizationDataServerFactory
    {
        public NewOrganizationOlapDataSourceFactory(IAnalysisServicesConnectionTester connectionTester, IOlapDataSourceFactory olapDataSourceFactory, ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            _connectionTester = connectionTester;
            _olapDataSourceFactory = olapDataSourceFactory;
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }

        public Resource CreateDataServerResource(NewDataServerConfig config)
        {
            // Returns null rather than a resource when the cube server is absent or set to None,
            // so callers must handle a missing resource.
            if (config.CubeServer != null && config.CubeServer.CubeServerType != CubeServerType.None)
            {
                return _olapDataSourceFactory.Create(config.CubeServer);
            }

            return null;
        }

        public Task<TestConnectionsResult> TestConnection(NewDataServerConfig config)
        {
            if (config.CubeServer == null || config.CubeServer.CubeServerType == CubeServerType.None)
            {
                // No cube server counts as a passing test, matching CreateDataServerResource
                // creating nothing in that case.
                return TestConnectionsResult.Pass.AsTask();
            }

            // The data source is built just as CreateDataServerResource builds it, so the tested
            // settings match those that would be saved.
            var olapDataSource = _olapDataSourceFactory.Create(config.CubeServer);
            // The test runs synchronously; only its finished result is wrapped as an
            // already-completed task.
            var cubeServerResult = _connectionTester.TestConnection(olapDataSource, OlapServerConnectionInfo.Create(olapDataSource));

            return new TestConnectionsResult
            {
                CubeServerResult = cubeServerResult
            }.AsTask();
        }

        public bool SupportsCubeServer => true;
        public bool SupportsWarehouse => false;
        /// <summary>
        /// The licensing check runs again on each read instead of being cached.
        /// </summary>
        public bool IsLicensed => _licensedFeaturesProvider.IsLicensed("Feature.Reporting");

        private IAnalysisServicesConnectionTester _connectionTester;
        private IOlapDataSourceFactory _olapDataSourceFactory;
        private ILicensedFeaturesProvider _licensedFeaturesProvider;
    }
}
