/*
 * Replaces a calculation column's settings with a new settings object of the requested type, run
 * inside the validation runner. InnerExecute finds the existing settings for the column on the
 * step and builds fresh settings from only their output column id and name. It then hands them to
 * the replacer together with the pipeline and the step. Revert is not supported.
 */
using System;
using System.Linq;
using GarmeFen.Core;
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Pipeline.Calculations;
using ObmeDor.UICommon.Validation;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using CalculationType = ObmeDor.UI.Models.Pipeline.Calculations.CalculationType;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.UI.Commands.Pipeline.Calculation;

[UsedInTypeScript]
public class ChangeCalculationTypeCommand : Pelvazo.Web.Core.Commands.ICommand
{
	private readonly IValidationRunner _validationRunner;
	private readonly IReadOnlyModel _model;
	private readonly IPipeline _pipeline;
	private readonly ICalculationSettingReplacer _calculationSettingReplacer;
	private readonly ICalculationTemplateSettingsFactory _templateSettingsFactory;

	public ChangeCalculationTypeCommand(
		IValidationRunner validationRunner,
		IReadOnlyModel model,
		IPipeline pipeline,
		ICalculationSettingReplacer calculationSettingReplacer,
		ICalculationTemplateSettingsFactory templateSettingsFactory)
	{
		_validationRunner = validationRunner;
		_model = model;
		_pipeline = pipeline;
		_calculationSettingReplacer = calculationSettingReplacer;
		_templateSettingsFactory = templateSettingsFactory;
	}
		
	public required Guid StepId { get; set; }
	public required string ColumnId { get; set; }
	public required CalculationType Type { get; set; }
	public string TemplateId { get; set; }             //for when the type is template

	public void Execute()
	{
		_validationRunner.RunAndValidate(InnerExecute);
	}

	public void Revert()
	{
		throw new NotSupportedException();
	}
		
	private void InnerExecute()
	{
		// A column id with no calculation settings on this step throws here, before any new
		// settings are built.
		var settings = _pipeline[StepId].CalculationTransformSettings.GetColumnSettings(new ColumnId(ColumnId))
		               ?? throw new InvalidOperationException("Calculation not found");

		// Only the output column id and name carry over, so any other configuration of the old
		// calculation is not copied into the new settings.
		var newSettings = CreateNewSettings(settings.OutputColumnId, settings.Name);

		_calculationSettingReplacer.ReplaceSettings(_pipeline, _pipeline[StepId], newSettings);
	}
		
	private ICalculationSettings CreateNewSettings(ColumnId columnId, IDatabaseObjectName name)
	{
		switch (Type)
		{
			case CalculationType.SqlExpression:
				return new SqlExpressionCalculationSettings(columnId, name);
			case CalculationType.TimeZoneConversion:
				// A new time zone conversion reads its source zone from the input column and
				// converts to the model's own time zone.
				return new TimeZoneConversionSettings(columnId, name)
				{
					SourceTimeZoneId = default(InputColumnTimeZone),
					TargetTimeZoneId = _model.TimeZoneId
				};
			case CalculationType.Template:
				// TemplateId is read only for the Template type, and a null value throws here.
				var templateId = new CalculationTemplateId(
					TemplateId ?? throw new InvalidOperationException("TemplateId not specified"));
				// The template's initial setting values come from the factory for that template
				// id, materialised as an array.
				return new CalculationTemplateSettings(columnId, name, templateId,
					_templateSettingsFactory.CreateFor(templateId).ToArray());
			default:
				// Any CalculationType value without a case above throws.
				throw new ArgumentOutOfRangeException();
		}
	}
}
