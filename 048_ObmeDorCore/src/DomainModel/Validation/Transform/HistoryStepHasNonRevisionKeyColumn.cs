/*
 * Defines an error-severity rule that checks whether the pipeline's keys or its analytics keys
 * include any column other than the given revision output column. The message argument is that
 * column's display name.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class HistoryStepHasNonRevisionKeyColumn : IValidationRule
{
    private readonly IPipeline pipeline;
    private readonly ICreatingOutputColumnSettings revisionColumnSettings;

    public HistoryStepHasNonRevisionKeyColumn(ValidationContext validationContext,
        IPipeline pipeline,
        ICreatingOutputColumnSettings revisionColumnSettings)
    {
        this.pipeline = pipeline;
        this.revisionColumnSettings = revisionColumnSettings;

        // Copies the supplied context with the revision column's output column id set, so the
        // reported issue refers to that column.
        ValidationContext = validationContext with
        {
            ColumnSettingsOutputColumnId = revisionColumnSettings.OutputColumnId
        };
    }

    public Enum Code => ValidationCode.HistoryHasNonRevisionPrimaryKey;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(revisionColumnSettings.Name.Display);

    /// <summary>
    /// For example, keys [revision, id] give true, while keys [revision] alone, or no keys, give
    /// false for that side.
    /// </summary>
    public bool? Validate() => pipeline.Keys.Any(c => c != revisionColumnSettings.OutputColumnId) ||
                               pipeline.Analytics.Keys.Any(c => c != revisionColumnSettings.OutputColumnId);
}
