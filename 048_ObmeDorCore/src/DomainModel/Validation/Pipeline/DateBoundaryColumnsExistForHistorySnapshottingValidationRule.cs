/*
 * Reports an error when any pipeline in the model snapshots history but the final schema lacks the
 * start-of-day or end-of-day column. Validate first scans the history step of every pipeline in
 * the model. If no step snapshots, it returns null. Otherwise it returns true only when both
 * boundary columns are found by their ColumnId.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class DateBoundaryColumnsExistForHistorySnapshottingValidationRule : IValidationRule
{
    private readonly IPipelineTableSchema _finalSchema;
    private readonly IReadOnlyModel _model;
    private readonly IHistoryStepProvider _historyStepProvider;

    public DateBoundaryColumnsExistForHistorySnapshottingValidationRule(IValidationContext validationContext,
        IPipelineTableSchema finalSchema, IReadOnlyModel model,
        IHistoryStepProvider historyStepProvider)
    {
        _finalSchema = finalSchema;
        _model = model;
        _historyStepProvider = historyStepProvider;
        ValidationContext = validationContext;
    }

    public System.Enum Code => ValidationCode.DatePipelineMissingDateBoundaryColumns;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    /// <summary>
    /// The two display names come from new StartOfDayColumn and EndOfDayColumn instances, added
    /// with the start column first and the end column second.
    /// </summary>
    public IStringFormatArguments MessageArguments { get
        {
            return new StringFormatArguments(new[]
                {
                    (string)new StartOfDayColumn().Column.Name.Display
                })
                .Add((string)new EndOfDayColumn().Column.Name.Display);
        }
    }

    public bool? Validate()
    {
        if (HistoryStepsInModel().None(IsSnapshotting))
        {
            return null;
        }

        // Either column being absent gives false, because both lookups must return a non-null
        // column.
        return _finalSchema[new StartOfDayColumn().ColumnId] is not null
               && _finalSchema[new EndOfDayColumn().ColumnId] is not null;
    }
    
    /// <summary>
    /// Null history steps are dropped, so pipelines that have no history step take no part in the
    /// snapshotting check.
    /// </summary>
    private IEnumerable<IHistoryStep> HistoryStepsInModel() => 
        _model.AllPipelines.Select(_historyStepProvider.GetHistoryStep).NotNull();

    /// <summary>
    /// Only the third case of the reporting settings counts as snapshotting; the first two both map
    /// to false.
    /// </summary>
    private static bool IsSnapshotting(IHistoryStep step) =>
        step.ReportingSettings.Match(
            _ => false,
            _ => false,
            _ => true);

}
