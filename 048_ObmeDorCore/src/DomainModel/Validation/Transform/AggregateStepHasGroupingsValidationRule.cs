/*
 * Reports, as an error that names the step, whether any column setting of an aggregate step is a
 * grouping column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class AggregateStepHasGroupingsValidationRule : IValidationRule
{
	private readonly AggregateSettings _settings;

	public AggregateStepHasGroupingsValidationRule(IValidationContext validationContext, AggregateSettings settings)
	{
		_settings = settings;
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.AggregateHasGroupings;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	/// <summary>
	/// Step is dereferenced with !, so the context must carry a step when messages are built.
	/// </summary>
	public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step!.Name);

	/// <summary>
	/// Becomes true at the first column that uses Group; an empty column list gives false.
	/// </summary>
	public bool? Validate() =>
		_settings.ColumnSettings.Any(a => a.ColumnAggregationType == ColumnAggregationType.Group);
}
