/*
 * Gathers the rules for a data source, then for each of its direct additional data sources, then
 * the warehouse usage rules, in that order. Each data source goes through the same
 * IDataSourceRuleSet with a new context that carries only the model. GetRules then adds the data
 * source to its own copy of that context.
 */
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource;

public class DataSourceWithDependenciesRuleSet : IDataSourceWithDependenciesRuleSet
{
	private IConfiguredDataSource dataSource;
	private IReadOnlyModel model;
	private IDataSourceRuleSet dataSourceRuleSet;
	private IWarehouseUsageRuleSet warehouseUsageRuleSet;

	public DataSourceWithDependenciesRuleSet(
		IConfiguredDataSource dataSource,
		IReadOnlyModel model,
		IDataSourceRuleSet dataSourceRuleSet,
		IWarehouseUsageRuleSet warehouseUsageRuleSet)
	{
		this.dataSource = dataSource;
		this.model = model;
		this.dataSourceRuleSet = dataSourceRuleSet;
		this.warehouseUsageRuleSet = warehouseUsageRuleSet;
	}

	public IEnumerable<IValidationRule> Rules => DataSourceRules(dataSource, CancellationToken.None)
		.Concat(AdditionalDataSourceRules(CancellationToken.None))
		.Concat(warehouseUsageRuleSet.Rules);

	/// <summary>
	/// Only one level is walked, so additional sources of an additional source get no rules here.
	/// </summary>
	private IEnumerable<IValidationRule> AdditionalDataSourceRules(CancellationToken cancellationToken)
		=> dataSource.AdditionalDataSources
			.SelectMany(ds => DataSourceRules(ds, cancellationToken));

	private IEnumerable<IValidationRule> DataSourceRules(IConfiguredDataSource ds, CancellationToken cancellationToken)
		=> dataSourceRuleSet.GetRules(ValidationContext, ds, cancellationToken);

	/// <summary>
	/// A new context is built on every read, so no two GetRules calls share an instance.
	/// </summary>
	private ValidationContext ValidationContext => new ValidationContext { Model = model };
}
