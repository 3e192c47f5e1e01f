namespace GarmeFen.Core.Telemetry
{
    /// <summary>
    /// The telemetry client that reports to Application Insights (MDX query dependencies, model
    /// processing and solution upgrade events); its callers use the members of ITelemetryClient.
    /// </summary>
    public interface IApplicationInsightsTelemetryClient : ITelemetryClient
    {
    }
}
