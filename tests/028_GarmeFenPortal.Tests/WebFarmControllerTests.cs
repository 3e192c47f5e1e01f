/*
 * Checks that applying settings with the web farm enabled turns it on through the configuration
 * and clears the health check's active nodes exactly once.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers.WebFarm;
using GarmeFen.Portal.Models.WebFarm;
using Moq;
using Pelvazo.Web.Core.WebFarm;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class WebFarmControllerTests
    {
        [Fact]
        public void EnablingTheWebFarmClearsTheActiveNodes()
        {
            var enabled = false;
            var configuration = new Mock<IWebFarmConfiguration>();
            // The getter reads the local flag on each call, so IsWebFarmEnabled reports false
            // until the EnableWebFarm callback sets it to true, as a real configuration would
            // change.
            configuration.SetupGet(c => c.IsWebFarmEnabled).Returns(() => enabled);
            configuration.Setup(c => c.EnableWebFarm(It.IsAny<string>(), It.IsAny<IEnumerable<string>>())).Callback(() => enabled = true);
            var statuses = new Mock<IWebFarmStatusRepository>();
            // Servers returns an empty array rather than Moq's null default.
            statuses.SetupGet(s => s.Servers).Returns(new ServerStatus[0]);
            var healthCheck = new Mock<IWebFarmHealthCheckService>();
            var controller = new WebFarmController(healthCheck.Object, statuses.Object, configuration.Object,
                Mock.Of<ISecurityService>(), Mock.Of<IUserProvider>());

            controller.ApplyChanges(new WebFarmSettings { Enabled = true, MasterNode = "NODE1", Nodes = new[] { "NODE1" } });

            Assert.True(enabled);
            healthCheck.Verify(h => h.ClearActiveNodes(), Times.Once);
        }
    }
}
