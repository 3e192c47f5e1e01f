/*
 * Builds dependency filters that all share the single TelemetryConfig this factory holds. Each
 * call returns a new filter wrapping the given processor, which becomes the filter's next step.
 * Config changes therefore reach every filter built this way.
 */
using Autofac.AttributeExtensions;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    [SingleInstance]
    public class ApplicationInsightsDependencyFilterFactory
    {
        private readonly TelemetryConfig telemetryConfig;

        public ApplicationInsightsDependencyFilterFactory(TelemetryConfig telemetryConfig)
        {
            this.telemetryConfig = telemetryConfig;
        }

        public ApplicationInsightsDependencyFilter CreateApplicationInsightsDependencyFilter(ITelemetryProcessor telemetryProcessor)
        {
            return new ApplicationInsightsDependencyFilter(telemetryConfig, telemetryProcessor);
        }
    }
}
