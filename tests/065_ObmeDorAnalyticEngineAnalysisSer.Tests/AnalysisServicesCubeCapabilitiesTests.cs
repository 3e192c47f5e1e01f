using GarmeFen.Core.Resources.DataSources;
using Moq;
using ObmeDor.Core.Analytics;
using Xunit;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Tests
{
    /// <summary>
    /// Which measure aggregations the multidimensional server is said not to support, by edition.
    /// </summary>
    public class AnalysisServicesCubeCapabilitiesTests
    {
        [Fact]
        public void An_enterprise_server_reports_no_aggregation_unsupported()
        {
            var capabilities = new AnalysisServicesCubeCapabilities(
                Mock.Of<IAnalysisServicesEnterpriseServerEditionJudge>(j => j.IsEnterpriseEdition(It.IsAny<ServerEdition>()) == true),
                Mock.Of<IServerEditionProvider>());

            Assert.Empty(capabilities.UnsupportedMeasureAggregationTypes);
        }
    }
}
