/*
 * Warning rule that, for a pipeline whose dimension analytics run in full (not lite) mode and
 * whose materialization tracks changes, passes only when the pipeline's measure group is also
 * enabled; Validate returns null for every other pipeline.
 */
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Pipelines;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class ChangeTrackingDimensionIsMeasureGroupValidationRule : IValidationRule
{
    public ChangeTrackingDimensionIsMeasureGroupValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.ChangeTrackingDimensionIsNotMeasureGroup;

    public IValidationContext ValidationContext { get; }
    public Severity           Severity          => Severity.Warning;
    public IStringFormatArguments     MessageArguments  => new StringFormatArguments();

    public bool? Validate()
    {
        IPipeline pipeline = ValidationContext.Pipeline;
        // If any one of these three conditions holds, the pipeline is outside the rule, so no true
        // or false is produced.
        if (!pipeline.Analytics.DimensionEnabled || pipeline.Analytics.DimensionAnalytics.LiteMode ||
            pipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges)
        {
            return null;
        }

        return pipeline.Analytics.MeasureGroupEnabled;
    }
}
