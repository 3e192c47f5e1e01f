/*
 * Warns when an aggregation writes into the warehouse modified-time column with anything other
 * than Max. The output column is looked up in the step schema. A column that is missing, or that
 * is not that timestamp column, gives null, so the rule judges only that one column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class AggregationForWarehouseTimestampIsMaxValidationRule : IValidationRule
{
	private readonly AggregationColumnSettings _settings;
	private readonly IPipelineTableSchema _stepSchema;

	public AggregationForWarehouseTimestampIsMaxValidationRule(
		IValidationContext validationContext,
		AggregationColumnSettings settings,
		IPipelineTableSchema stepSchema)
	{
		_settings = settings;
		_stepSchema = stepSchema;
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.AggregationForWarehouseTimestampIsMax;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	/// <summary>
	/// The message argument is a fixed column name and is not read from the schema.
	/// </summary>
	public IStringFormatArguments MessageArguments => new StringFormatArguments("Pelvazo_Timestamp");

	public bool? Validate()
	{
		var modifiedTimestampColumn = _stepSchema[_settings.OutputColumnId];
		if (modifiedTimestampColumn == null || !WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(modifiedTimestampColumn))
		{
			return null;
		}

		return _settings.ColumnAggregationType == ColumnAggregationType.Max;
	}
}
