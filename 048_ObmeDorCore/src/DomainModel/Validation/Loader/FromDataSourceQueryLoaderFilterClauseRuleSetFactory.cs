/*
 * Adapts a query loader to ILoaderFilterClauseRuleSetFactory. Each Create call passes the given
 * context and clause, together with the loader and resolver fixed at construction, to the shared
 * query rule set and returns its rules.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromDataSourceQueryLoaderFilterClauseRuleSetFactory(IFromDataSourceQueryLoader loader, IParameterResolver parameterResolver, FromDataSourceQueryLoaderFilterClauseRuleSet fromDataSourceQueryLoaderFilterClauseRuleSet)
	: ILoaderFilterClauseRuleSetFactory
{
	public IEnumerable<IValidationRule> Create(ValidationContext validationContext, LoaderClause clause)
	{
		return fromDataSourceQueryLoaderFilterClauseRuleSet.GetRules(validationContext, clause, loader, parameterResolver);
	}
}
