/*
 * Holds help-code constants in which each value equals its own field name, so renaming a field
 * does not change the string it carries.
 */
namespace ObmeDor.UI.DataLimits;

internal static class ModellerHelpCodes
{
    public const string ModelProcessingTime = "ModelProcessingTime";
    public const string ScheduledModelProcesses = "ScheduledModelProcesses";
    public const string IncrementalProcessing = "IncrementalProcessing";
    public const string SelectSpecificPipelines = "SelectSpecificPipelines";
}
