/*
 * Stateless single-instance factory. Each call wraps the given processor in a new noise filter.
 */
using Autofac.AttributeExtensions;
using Microsoft.ApplicationInsights.Extensibility;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    [SingleInstance]
    public class TelemetryNoiseFilterFactory
    {
        public TelemetryNoiseFilter CreateNoiseFilter(ITelemetryProcessor processor)
        {
            return new TelemetryNoiseFilter(processor);
        }
    }
}
