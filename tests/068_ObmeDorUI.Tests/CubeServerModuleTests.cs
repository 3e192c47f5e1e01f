using Moq;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Modules;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class CubeServerModuleTests
    {
        // CubeServerModule keys a deployer per cube server type: for an Analysis Services server its GenericCanDeployExpressions
        // hands the server's own connection info, the model's database, the MDX and the script id to the typed deployer
        // (065's, AMO: the SSAS host).
        [Fact]
        public void Expressions_for_an_analysis_services_server_reach_its_keyed_deployer_with_the_servers_connection()
        {
            var builder = ModellerModuleContainerTests.PluginContainer();
            builder.RegisterModule(new CubeServerModule());
            var amoDeployer = new Mock<ICanDeployExpressions<IAnalysisServicesServerConnectionInfo>>();
            builder.RegisterInstance(amoDeployer.Object).As<ICanDeployExpressions<IAnalysisServicesServerConnectionInfo>>();
            var connectionInfo = new AnalysisServicesServerConnectionInfo(
                new AnalysisServicesServerConnectionInfoState { Server = "ssas01" },
                new AnalysisServicesQueryOptions(false, 30, false, "", false), new AnalysisServicesServerDetails(), new AnalysisServicesProcessingOptions());
            var cubeServer = Mock.Of<IConfiguredAnalysisServicesCubeServer>(s => s.ConnectionInfo == connectionInfo);
            var model = Mock.Of<IReadOnlyDatabaseOwner>();

            builder.Build().ResolveKeyed<ObmeDor.UI.ModelServers.DeployToCube.ICanDeployExpressions>(typeof(ConfiguredAnalysisServicesCubeServer))
                .DeployExpressions(cubeServer, model, "CREATE MEMBER CURRENTCUBE.[Measures].[Margin] AS 1;", "UserCalculations");

            amoDeployer.Verify(d => d.DeployExpressions(connectionInfo, model, "CREATE MEMBER CURRENTCUBE.[Measures].[Margin] AS 1;", "UserCalculations"), Times.Once);
        }
    }
}
