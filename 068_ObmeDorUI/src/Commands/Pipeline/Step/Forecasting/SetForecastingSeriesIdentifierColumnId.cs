/*
 * Sets or clears the column that identifies each series in a forecasting step. The incoming string
 * id becomes a column id, is looked up in the step's input schema, and is stored as a local column
 * reference in a copied settings record. The previous id is captured first so the column change
 * helper can cascade from the old id to the new one.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Forecasting;

[UsedInTypeScript]
public class SetForecastingSeriesIdentifierColumnId : IAsyncCommand
{
	private readonly IPipeline pipeline;
	private readonly IForecastingColumnChangeHelper columnChangeHelper;
	private readonly IValidationRunner validationRunner;

	public required Guid StepId { get; set; }

	public required string? SeriesIdentifierColumnId { get; set; }

	public SetForecastingSeriesIdentifierColumnId(
		IPipeline pipeline,
		IForecastingColumnChangeHelper columnChangeHelper,
		IValidationRunner validationRunner
	)
	{
		this.pipeline = pipeline;
		this.columnChangeHelper = columnChangeHelper;
		this.validationRunner = validationRunner;
	}
	
	public Task Execute()
	{
		validationRunner.RunAndValidate(UpdateSetting);
		return Task.CompletedTask;
	}

	private void UpdateSetting()
	{
		var inputSchema = ForecastingStep.InputSchema;
		// Captured before the settings are replaced. It is null when no series identifier column
		// was set.
		var oldSeriesIdColumnId = ForecastingStep.ForecastingSettings.SeriesIdentifierColumn?.ColumnId;
		var newSeriesIdColumnId = SeriesIdentifierColumnId.Safe(id => new ColumnId(id));

		ForecastingStep.ForecastingSettings = ForecastingStep.ForecastingSettings with
		{
			SeriesIdentifierColumn = newSeriesIdColumnId.Safe(columnId => inputSchema[new ColumnId(columnId)])
				.Safe(column => new LocalColumnReference(column))
		};
		
		// Cascade series identifier column changes
		columnChangeHelper.CascadeColumnChanges(pipeline, ForecastingStep, oldSeriesIdColumnId, newSeriesIdColumnId);
	}

	private IForecastingStep ForecastingStep => ((IForecastingStep) pipeline[StepId]);
}
