using ObmeDor.CubeClient;
using ObmeDor.UI.ModelServers;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class NullCubeServerTests
    {
        // With no cube configured, the executor that stands in for the cube says it is created and processed; its
        // status says the same, the model's own cube, rather than a missing one.
        [Fact]
        public void The_status_of_the_cube_that_is_not_configured_agrees_with_it_being_created()
        {
            using var executor = new NullCubeServer().CreateCubeCommandExecutor(null);

            Assert.True(executor.IsCreated());
            Assert.Equal(CubeStatus.DeployedByPelvazo, executor.CheckCubeStatus());
        }
    }
}
