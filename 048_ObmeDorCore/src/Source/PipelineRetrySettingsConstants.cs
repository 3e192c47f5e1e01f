/*
 * Preset pipeline retry settings, each getter building a new object on every read; NoRetry
 * disables retries while still carrying a count of two.
 */
namespace ObmeDor.Core.Source;

public static class PipelineRetrySettingsConstants
{
    public static IPipelineRetrySettings NoRetry =>
        new PipelineRetrySettings
        {
            PipelineRetriesEnabled = false,
            NumberOfRetries = 2,
            MinutesBetweenRetries = 0
        };

    public static IPipelineRetrySettings CloudDatasource => new PipelineRetrySettings
    {
        PipelineRetriesEnabled = true,
        NumberOfRetries = 3,
        MinutesBetweenRetries = 0
    };
}
