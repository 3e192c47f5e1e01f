namespace ObmeDor.Core.Source;

/// <summary>
/// Plain holder of a pipeline's retry policy (PipelineRetrySettingsConstants builds these).
/// </summary>
public class PipelineRetrySettings : IPipelineRetrySettings
{
    public bool PipelineRetriesEnabled { get; set; }
    public int NumberOfRetries { get; set; }
    public int MinutesBetweenRetries { get; set; }
}
