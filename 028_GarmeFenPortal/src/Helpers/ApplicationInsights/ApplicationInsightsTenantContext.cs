/*
 * Stamps each telemetry item's global properties with tenant data from the shared TelemetryConfig.
 * The config is read on every call, so values set later apply to later telemetry.
 */
using Autofac.AttributeExtensions;
using Microsoft.ApplicationInsights.Extensibility;

using ITelemetry = Microsoft.ApplicationInsights.Channel.ITelemetry;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    [SingleInstance(As = new[] { typeof(ITelemetryInitializer) })]
    public class ApplicationInsightsTenantContext : ITelemetryInitializer
    {
        private readonly TelemetryConfig telemetryConfig;

        public ApplicationInsightsTenantContext(TelemetryConfig telemetryConfig)
        {
            this.telemetryConfig = telemetryConfig;
        }

        public void Initialize(ITelemetry telemetry)
        {
            // Tenant and TenantPackage are added only when non-empty. Null or empty values leave
            // any existing entry untouched.
            if (!string.IsNullOrEmpty(telemetryConfig.TenantName))
            {
                telemetry.Context.GlobalProperties["Tenant"] = telemetryConfig.TenantName;
            }
            if (!string.IsNullOrEmpty(telemetryConfig.TenantPackage))
            {
                telemetry.Context.GlobalProperties["TenantPackage"] = telemetryConfig.TenantPackage;
            }
            // Cloud is always written, as bool.ToString gives it: "True" or "False".
            telemetry.Context.GlobalProperties["Cloud"] = telemetryConfig.IsInCloud.ToString();
        }
    }
}
