using Moq;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.ModelServers.DeployToCube;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class CanDeployExpressionsTests
    {
        // A model's reporting calculations reach its cube server through the ICanDeployExpressions the portal's container
        // gives CanDeployReportingCalculations: for an Azure Analysis Services server, the server's own connection info,
        // the model's database, the MDX and the script id go to the Analysis Services deployer (065, AMO: the SSAS host).
        [Fact]
        public void Reporting_calculations_for_an_Azure_cube_server_go_to_the_analysis_services_deployer_with_its_connection()
        {
            var builder = ModellerModuleContainerTests.PluginContainer();
            var amoDeployer = new Mock<IAnalysisServicesExpressionDeployer>();
            builder.RegisterInstance(amoDeployer.Object).As<IAnalysisServicesExpressionDeployer>();
            var connectionInfo = new AzureAnalysisServicesServerConnectionInfo(
                new AnalysisServicesQueryOptions(false, 30, false, "", false), new AnalysisServicesServerDetails(),
                new AzureAnalysisServicesServerConnectionInfoState { Server = "asazure://westeurope.asazure.windows.net/sales" });
            var cubeServer = Mock.Of<IConfiguredAzureAnalysisServicesCubeServer>(s => s.ConnectionInfo == connectionInfo);
            var model = Mock.Of<IReadOnlyDatabaseOwner>();

            builder.Build().Resolve<ICanDeployExpressions>()
                .DeployExpressions(cubeServer, model, "CREATE MEMBER CURRENTCUBE.[Measures].[Margin] AS 1;", "UserCalculations");

            amoDeployer.Verify(d => d.DeployExpressions(connectionInfo, model, "CREATE MEMBER CURRENTCUBE.[Measures].[Margin] AS 1;", "UserCalculations"), Times.Once);
        }
    }
}
