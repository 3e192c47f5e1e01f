/*
 * Sets or clears the input time column of a forecasting step. The string id from the caller is
 * turned into a column id and looked up in the step's input schema. The column is then stored as a
 * local column reference in a copy of the settings, and the column change helper cascades the
 * change from the old time column id to the new one.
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
public class SetForecastingTimeColumnId : IAsyncCommand
{
	private readonly IPipeline pipeline;
	private readonly IForecastingColumnChangeHelper columnChangeHelper;
	private readonly IValidationRunner validationRunner;

	public required Guid StepId { get; set; }

	public required string? TimeColumnId { get; set; }

	public SetForecastingTimeColumnId(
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
		// Read first, because the settings are replaced below. It is null when no time column was
		// set before.
		var oldTimeColumnId = ForecastingStep.ForecastingSettings.InputTimeColumn?.ColumnId;
		var newTimeColumnId = TimeColumnId.Safe(id => new ColumnId(id));
		
		ForecastingStep.ForecastingSettings = ForecastingStep.ForecastingSettings with
		{
			InputTimeColumn = newTimeColumnId.Safe(columnId => inputSchema[new ColumnId(columnId)]).Safe(c => new LocalColumnReference(c))
		};
		
		// Cascade input time column changes
		columnChangeHelper.CascadeColumnChanges(pipeline, ForecastingStep, oldTimeColumnId, newTimeColumnId);
	}

	private IForecastingStep ForecastingStep => ((IForecastingStep) pipeline[StepId]);
}
