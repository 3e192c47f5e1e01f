/*
 * Builds the validation rules for a loader that reads from a data source. When the loader's data
 * source reference is valid, it yields the shared data-source rules for the resolved source,
 * followed by the rules a subclass adds for its own loader type. Otherwise it yields only a rule
 * checking that the data source exists. Nothing runs until the caller enumerates the result.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal abstract class FromDataSourceLoaderSourceRuleSet<T>
	where T : IFromDataSourceLoader
{
	private readonly IDataSourceRuleSet _dataSourceRuleSet;
	
	protected FromDataSourceLoaderSourceRuleSet(
		IDataSourceRuleSet dataSourceRuleSet)
	{
		_dataSourceRuleSet = dataSourceRuleSet;
	}
	
	public IEnumerable<IValidationRule> GetRules(
		ValidationContext validationContext,
		T loader,
		IParameterResolver parameterResolver,
		CancellationToken cancellationToken)
	{
		// Resolve is called only after IsValid passes, so an invalid reference is never resolved;
		// the derived rules are skipped too, leaving the single existence rule.
		if (loader.DataSource.IsValid)
		{
			foreach (var dataSourceRule in DataSourceRules(
				validationContext,
				loader.DataSource.Resolve(),
				cancellationToken))
				yield return dataSourceRule;
			
			foreach (var rule in 
				DerivedRules(
					validationContext,
					loader,
					parameterResolver,
					cancellationToken))
				yield return rule;
		}
		else
			yield return new DataSourceExistsValidationRule(
				validationContext,
				loader.DataSource);
	}

	/// <summary>
	/// Supplied by subclasses; runs only for valid data sources, after the data-source rules.
	/// </summary>
	protected abstract IEnumerable<IValidationRule> DerivedRules(
		ValidationContext validationContext,
		T loader,
		IParameterResolver parameterResolver,
		CancellationToken cancellationToken);
	
	private IEnumerable<IValidationRule> DataSourceRules(
		ValidationContext validationContext,
		IConfiguredDataSource dataSource,
		CancellationToken cancellationToken)
	{
		return _dataSourceRuleSet.GetRules(
			validationContext,
			dataSource,
			cancellationToken);
	}
}
