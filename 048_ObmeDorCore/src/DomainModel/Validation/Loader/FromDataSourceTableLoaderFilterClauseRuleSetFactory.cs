/*
 * Adapts a table loader to ILoaderFilterClauseRuleSetFactory by forwarding each clause to
 * DataSuppliersLoaderFilterClauseRuleSet. It passes the supplier schemas and resolver fixed at
 * construction, plus a primary supplier built from the loader.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromDataSourceTableLoaderFilterClauseRuleSetFactory(IFromDataSourceTableLoader loader, IParameterResolver parameterResolver,
	IReadOnlyList<DataSupplierSourceTableSchema> dataSupplierSchemas, DataSuppliersLoaderFilterClauseRuleSet dataSuppliersLoaderFilterClauseRuleSet)
	: ILoaderFilterClauseRuleSetFactory
{
	public IEnumerable<IValidationRule> Create(ValidationContext validationContext, LoaderClause clause)
	{
		return dataSuppliersLoaderFilterClauseRuleSet.GetRules(validationContext, clause, parameterResolver, CreatePrimaryDataSupplier(), dataSupplierSchemas);
	}

	/// <summary>
	/// Builds a fresh supplier on every call. A loader with no primary source table yields null,
	/// and with a null primary the rule set produces no parameter rules.
	/// </summary>
	private IVirtualDataSupplier? CreatePrimaryDataSupplier()
	{
		if (loader.PrimarySourceTable == null)
			return null;

		return new VirtualDataSupplier(loader.DataSource.Resolve(), loader.PrimarySourceTable);
	}
}
