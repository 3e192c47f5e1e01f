/*
 * An error-severity validation rule for a column-settings output column. It passes only when that
 * column's id is among both the pipeline's keys and its analytics keys. The message names the
 * column by its display name.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SqlParser;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

public class HistoryRevisionKeyIsPipelineKeyValidationRule : IValidationRule
{
    private readonly IPipeline pipeline;
    private readonly ICreatingOutputColumnSettings columnSettings;

    public HistoryRevisionKeyIsPipelineKeyValidationRule(
        ValidationContext validationContext,
        IPipeline pipeline,
        ICreatingOutputColumnSettings columnSettings)
    {
        this.pipeline = pipeline;
        this.columnSettings = columnSettings;
        // The output column id is added to the context, so a failure report points to the column
        // in question.
        ValidationContext = validationContext with { ColumnSettingsOutputColumnId = this.columnSettings.OutputColumnId };
    }

    public Enum Code => ValidationCode.HistoryRevisionKeyIsPipelineKey;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments(this.columnSettings.Name.Display);

    public bool? Validate()
    {
        // The result is true only if both key sets hold the id. With &&, the analytics keys are
        // not checked when the pipeline keys lack it. This method never returns null.
        var result = this.pipeline.Keys.Contains(this.columnSettings.OutputColumnId)
                  && this.pipeline.Analytics.Keys.Contains(this.columnSettings.OutputColumnId);
        return result;
    }
}
