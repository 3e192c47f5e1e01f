/*
 * Checks whether the column's aggregation type is in the list of aggregation types that the
 * connected model server's warehouse declares as supported. The message argument is the localized
 * type name. With no model server, the rule gives no verdict.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class AggregateStepAggregationTypeSupportedByModelServerValidationRule : IValidationRule
{
	private readonly AggregationColumnSettings _settings;
	private readonly IModelConnectionProvider _modelConnectionProvider;

	public AggregateStepAggregationTypeSupportedByModelServerValidationRule(
		IValidationContext validationContext, AggregationColumnSettings settings,
		IModelConnectionProvider modelConnectionProvider)
	{
		_settings = settings;
		_modelConnectionProvider = modelConnectionProvider;
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.AggregationTypeNotSupported;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	public IStringFormatArguments MessageArguments =>
		new StringFormatArguments(_settings.ColumnAggregationType.GetLocalized());

	public bool? Validate()
	{
		// Returns null, not true or false, because there is no capabilities list to compare
		// against.
		if (_modelConnectionProvider.ModelServer == null)
		{
			return null;
		}

		return _modelConnectionProvider.ModelServer.Warehouse.Capabilities.SupportedColumnAggregationTypes.ToList()
			.Contains(_settings.ColumnAggregationType);
	}
}
