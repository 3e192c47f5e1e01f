/*
 * Checks that publishing with an empty cube server name logs a warning and stops. Every other
 * dependency is null, so the test would throw if publishing went further.
 */
using System.Threading;
using Moq;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Ssas.Common;
using Serilog.Core;
using Xunit;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Tests
{
    public class CubeProcessorTests
    {
        [Fact]
        public void A_model_without_a_cube_server_is_not_published_and_says_so()
        {
            var cubeLogger = new Mock<ICubeMessageLogger>();
            // Only the server connection info is supplied, with an empty Server. Every other
            // constructor argument is null.
            var processor = new AnalysisServicesCubeProcessor(null, null, null, null, null,
                Mock.Of<IAnalysisServicesServerConnectionInfo>(c => c.Server == ""), null, null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null);

            processor.PublishDatabase(Logger.None, cubeLogger.Object, CancellationToken.None);

            // The verification matches the exact message text and the Warning type.
            cubeLogger.Verify(l => l.AddMessage("No cube server is set, so the cube was not published", JobMessageType.Warning));
        }
    }
}
