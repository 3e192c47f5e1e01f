/*
 * Mutable settings held as a single shared instance. The telemetry filter and initializer read
 * them per item.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    [SingleInstance]
    public class TelemetryConfig
    {
        public string TenantName { get; set; }
        public string SeqUrl { get; set; }
        public string TenantPackage { get; set; }
        public bool IsInCloud { get; set; }
    }
}
