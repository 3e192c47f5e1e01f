/*
 * Sets or clears the value column of a forecasting step. The supplied string id is converted to a
 * column id and resolved against the step's input schema. It is then written into a copied
 * settings record as a local column reference, and the old and new ids are passed to the column
 * change helper so dependent columns follow the change.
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
public class SetForecastingValueColumnId : IAsyncCommand
{
	private readonly IPipeline pipeline;
	private readonly IForecastingColumnChangeHelper columnChangeHelper;
	private readonly IValidationRunner validationRunner;

	public required Guid StepId { get; set; }

	public required string? ValueColumnId { get; set; }

	public SetForecastingValueColumnId(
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
		// Taken before the settings are replaced. It is null if the step had no value column.
		var oldValueColumnId = ForecastingStep.ForecastingSettings.ValueColumn?.ColumnId;
		var newValueColumnId = ValueColumnId.Safe(id => new ColumnId(id));
		
		ForecastingStep.ForecastingSettings = ForecastingStep.ForecastingSettings with
		{
			ValueColumn = newValueColumnId.Safe(columnId => inputSchema[new ColumnId(columnId)]).Safe(c => new LocalColumnReference(c))
		};
		
		// Cascade value column changes
		columnChangeHelper.CascadeColumnChanges(pipeline, ForecastingStep, oldValueColumnId, newValueColumnId);
	}

	private IForecastingStep ForecastingStep => ((IForecastingStep) pipeline[StepId]);
}
