/*
 * Checks that the ready-made TestConnectionsResult.Pass, with no connections tested, reports Pass
 * as its overall status.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Web.Core.Resources.DataSource;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class TestConnectionsResultTests
    {
        [Fact]
        public void The_pass_result_with_nothing_to_test_passes_overall()
        {
            Assert.Equal(Status.Pass, TestConnectionsResult.Pass.OverallStatus);
        }
    }
}
