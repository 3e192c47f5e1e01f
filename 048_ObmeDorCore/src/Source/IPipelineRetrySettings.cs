/*
 * Holds pipeline retry options: an enabled flag, a retry count and the minutes between retries.
 */
namespace ObmeDor.Core.Source;

public interface IPipelineRetrySettings
{
    bool PipelineRetriesEnabled { get; set; }
    int NumberOfRetries { get; set; }
    int MinutesBetweenRetries { get; set; }
}
