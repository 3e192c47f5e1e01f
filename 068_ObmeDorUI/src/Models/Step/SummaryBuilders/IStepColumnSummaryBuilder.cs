/*
 * Column summary contract with two entry points, one using the step and summary context and one
 * taking only the column, plus an internal two-value option list.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IStepColumnSummaryBuilder
{
    StepColumnNode Build(IColumn column, IStepState step, PipelineSummaryContext context);

    StepColumnNode BuildWithoutProperties(IColumn column);
}

internal enum StepColumnSummaryOption
{
    DataType,
    PrimaryKey
}
