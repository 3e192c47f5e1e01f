/*
 * Sets the source time zone of a time zone conversion calculation from a client-sent
 * TimeZoneIdSource. The source can be the input column itself, a parameter name or a fixed time
 * zone id, each stored as one case of a OneOf. Revert is not supported.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Pipeline.Calculations;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;
using GarmeFen.Core;

namespace ObmeDor.UI.Commands.Pipeline.Calculation;

[UsedInTypeScript]
public class SetTimeZoneConversionSourceTimeZoneCommand : Pelvazo.Web.Core.Commands.ICommand
{
	private readonly IValidationRunner _validationRunner;
	private readonly IPipeline _pipeline;

	public SetTimeZoneConversionSourceTimeZoneCommand(IValidationRunner validationRunner, IPipeline pipeline)
	{
		_validationRunner = validationRunner;
		_pipeline = pipeline;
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
		_pipeline[StepId].CalculationTransformSettings
			.GetColumnSettings<IHydratedTimeZoneConversionSettings>(new ColumnId(CalculationId))
			.SourceTimeZoneId = GetSourceTimeZoneId(TimeZone);
	}

	/// <summary>
	/// Maps the source type to a OneOf case. InputColumn ignores Value and yields the default
	/// InputColumnTimeZone. Parameter wraps Value as a ParameterName, and TimeZoneId wraps it as a
	/// BclTimeZoneId. For example, Type Parameter with Value "Tz" gives ParameterName("Tz").
	/// </summary>
	private static OneOf.OneOf<InputColumnTimeZone, ParameterName, BclTimeZoneId> GetSourceTimeZoneId(TimeZoneIdSource timeZoneSource)
	{
		switch (timeZoneSource.Type)
		{
			case CalculationTimeZoneSource.InputColumn:
				return default(InputColumnTimeZone);
			case CalculationTimeZoneSource.Parameter:
				return new ParameterName(timeZoneSource.Value);
			case CalculationTimeZoneSource.TimeZoneId:
				return new BclTimeZoneId(timeZoneSource.Value);
			default:
				// Any other source type throws, so the setting is left unchanged.
				throw new ArgumentOutOfRangeException();
		}
	}

	public void Revert()
	{
		throw new System.NotSupportedException();
	}
}
