/*
 * Checks that the noise filter hands each of four common telemetry kinds, a request, a dependency,
 * an exception and a trace, on to the next processor unchanged.
 */
using GarmeFen.Portal.Helpers.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class TelemetryNoiseFilterTests
    {
        [Fact]
        public void RequestsDependenciesExceptionsAndTracesPassOn()
        {
            var next = new Mock<ITelemetryProcessor>();
            var filter = new TelemetryNoiseFilter(next.Object);
            ITelemetry[] items = { new RequestTelemetry(), new DependencyTelemetry(), new ExceptionTelemetry(), new TraceTelemetry("started") };

            foreach (var item in items)
            {
                // Verifying inside the loop checks each item on its own, so an item that is
                // dropped or passed on twice fails here.
                filter.Process(item);
                next.Verify(n => n.Process(item), Times.Once());
            }
        }
    }
}
