/*
 * Sets the target time zone of a time zone conversion calculation, then cascades a change of the
 * calculation's output column through the pipeline. The target can only be a parameter name or a
 * fixed time zone id. Revert is not supported.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using GarmeFen.Core;
using ObmeDor.UI.Models.Pipeline.Calculations;
using ObmeDor.UICommon.Validation;
using Pelvazo.Collections;

namespace ObmeDor.UI.Commands.Pipeline.Calculation;

[UsedInTypeScript]
public class SetTimeZoneConversionTargetTimeZoneCommand : Pelvazo.Web.Core.Commands.ICommand
{
	private readonly IValidationRunner _validationRunner;
	private readonly IPipeline _pipeline;
	private readonly IChangeColumnStepCascader _changeColumnStepCascader;

	public SetTimeZoneConversionTargetTimeZoneCommand(IValidationRunner validationRunner, IPipeline pipeline, IChangeColumnStepCascader changeColumnStepCascader)
	{
		_validationRunner = validationRunner;
		_pipeline = pipeline;
		_changeColumnStepCascader = changeColumnStepCascader;
	}
		
	public Guid StepId { get; set; }
	public string CalculationId { get; set; }
	public TimeZoneIdSource TimeZone { get; set; }

	public void Execute()
	{
		_validationRunner.RunAndValidate(DoExecute);
	}
		
	private void DoExecute()
	{
		var step = _pipeline[StepId];
		var setting = step.CalculationTransformSettings
			.GetColumnSettings<IHydratedTimeZoneConversionSettings>(new ColumnId(CalculationId));
			
		// The target is assigned before the cascade runs, so the cascade works from the updated
		// setting.
		setting.TargetTimeZoneId = GetTargetTimeZoneId(TimeZone);

		CascadeChanges(step, setting.OutputColumnId);
	}

	/// <summary>
	/// Unlike the source mapping, this has no InputColumn case. That type falls to the default
	/// branch and throws.
	/// </summary>
	private static OneOf.OneOf<ParameterName, BclTimeZoneId> GetTargetTimeZoneId(TimeZoneIdSource timeZoneSource)
	{
		switch (timeZoneSource.Type)
		{
			case CalculationTimeZoneSource.Parameter:
				return new ParameterName(timeZoneSource.Value);
			case CalculationTimeZoneSource.TimeZoneId:
				return new BclTimeZoneId(timeZoneSource.Value);
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// The cascader gets the last id from Steps.Before(step), not this step's own id. If no steps
	/// come before, LastOrDefault yields the default id.
	/// </summary>
	private void CascadeChanges(IStep step, ColumnId column)
	{
		_changeColumnStepCascader.CascadeColumnChangesAfterStep(_pipeline,
			_pipeline.Steps.Before(step)
				.Select(s => s.Id).LastOrDefault(), column);
	}

	public void Revert()
	{
		throw new System.NotSupportedException();
	}
}
