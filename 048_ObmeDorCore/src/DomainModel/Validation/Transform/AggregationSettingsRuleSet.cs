/*
 * Yields four rules for one aggregation column. Each rule gets a copy of the context that records
 * that column's output id, so any issue it reports is tied to that column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class AggregationSettingsRuleSet
{
	private readonly IModelConnectionProvider _modelConnectionProvider;

	public AggregationSettingsRuleSet(IModelConnectionProvider modelConnectionProvider) => _modelConnectionProvider = modelConnectionProvider;

	public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, AggregationColumnSettings aggregationSettings, IPipelineTableSchema stepSchema)
	{
		// The with expression gives a separate context for this column, so the caller's context
		// keeps its own ColumnSettingsOutputColumnId. The next column therefore does not inherit
		// this id.
		validationContext = validationContext with { ColumnSettingsOutputColumnId = aggregationSettings.OutputColumnId };

		yield return new AggregateStepAggregationTypeSupportedByModelServerValidationRule(validationContext, aggregationSettings, _modelConnectionProvider);

		yield return new AggregationSupportedForColumnTypeValidationRule(validationContext, aggregationSettings);

		yield return new AggregationForWarehouseTimestampIsMaxValidationRule(validationContext, aggregationSettings, stepSchema);

		yield return new AggregationForWarehouseCreatedTimeIsMinValidationRule(validationContext, aggregationSettings, stepSchema);
	}
}
