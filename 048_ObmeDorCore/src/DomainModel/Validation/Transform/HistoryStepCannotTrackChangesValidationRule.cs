/*
 * Two validation rules for pipelines with a history step, each raising an Error with a fixed code
 * and exposing its result through the IValidationRule members. The first inspects the pipeline's
 * materialization mode. The second compares the pipeline's key columns and its analytics key
 * columns with the revision output column, and ties its context to that column. Constructors only
 * store references, so Validate reads pipeline state at call time.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
namespace ObmeDor.Core.DomainModel.Validation.Transform;



internal class HistoryStepCannotTrackChangesValidationRule : IValidationRule
{
    #region Public Methods and Constructors

    public HistoryStepCannotTrackChangesValidationRule(IValidationContext validationContext, IPipeline pipeline)
    {
        this.validationContext = validationContext;
        this.pipeline = pipeline;
    }

    #endregion

    private readonly IPipeline pipeline;
    private readonly IValidationContext validationContext;
    public Enum Code => ValidationCode.HistoryStepCannotTrackChanges;
    public IValidationContext ValidationContext => validationContext;
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => StringFormatArguments.None;
    /// <summary>
    /// Yields false only when the mode is TrackChanges; every other mode gives true, and the result
    /// is never null.
    /// </summary>
    public bool? Validate() => pipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges;
}

internal class HistoryStepHasNonRevisionKeyColumnValidationRule : IValidationRule
{
    #region Public Methods and Constructors

    public HistoryStepHasNonRevisionKeyColumnValidationRule(
        ValidationContext              validationContext,
        IPipeline                      pipeline,
        ICreatingOutputColumnSettings revisionColumnSettings)
    {
        this.pipeline           = pipeline;
        this.revisionColumnInfo = revisionColumnSettings;
        // The with expression builds a copy carrying the revision column's id, so the result is
        // attached to that column while the passed context keeps its own values.
        ValidationContext = validationContext with
                            {
                                ColumnSettingsOutputColumnId = revisionColumnInfo.OutputColumnId
                            };
    }

    #endregion


    private readonly IPipeline                      pipeline;
    private readonly ICreatingOutputColumnSettings revisionColumnInfo;
    public           Enum                           Code  => ValidationCode.HistoryHasNonRevisionPrimaryKey;
    public           IValidationContext             ValidationContext { get; }
    public           Severity                       Severity => Severity.Error;

    /// <summary>
    /// The single message argument is the revision column's display name, cast to string.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments((string)revisionColumnInfo.Name.Display);

    /// <summary>
    /// True when either key list holds any id other than the revision column: keys {revision, A}
    /// give true, while {revision} or two empty lists give false. Analytics keys are read only if
    /// every pipeline key matches.
    /// </summary>
    public bool? Validate() =>
        pipeline.Keys.Any(c => c != revisionColumnInfo.OutputColumnId) ||
        pipeline.Analytics.Keys.Any(c => c != revisionColumnInfo.OutputColumnId);
}
