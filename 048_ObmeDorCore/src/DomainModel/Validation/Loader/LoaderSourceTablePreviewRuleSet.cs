/*
 * Produces the rules for previewing one source table of a loader: first a check that the table
 * exists in the data source, then the filter rules. Filter rules need the table's schema, taken
 * from the schemas the loader holds for its data suppliers. Without that schema, a single
 * schema-exists rule takes their place.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Filter;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class LoaderSourceTablePreviewRuleSet
{
	private readonly SourceFilterRuleSet _sourceFilterRuleSet;
	private readonly DataSuppliersLoaderFilterClauseRuleSet _dataSuppliersLoaderFilterClauseRuleSet;

	public LoaderSourceTablePreviewRuleSet(
		SourceFilterRuleSet sourceFilterRuleSet,
		DataSuppliersLoaderFilterClauseRuleSet dataSuppliersLoaderFilterClauseRuleSet)
	{
		_sourceFilterRuleSet = sourceFilterRuleSet;
		_dataSuppliersLoaderFilterClauseRuleSet = dataSuppliersLoaderFilterClauseRuleSet;
	}

	public IEnumerable<IValidationRule> GetRules(
		ValidationContext validationContext,
		IFromDataSourceTableLoader loader,
		IDataSourceReference dataSource,
		VirtualTableId tableId,
		IParameterResolver parameterResolver)
	{
		// Record copy, so every rule produced here reports against this loader without changing
		// the caller's context.
		validationContext = validationContext with { Loader = loader };

		yield return new TableExistsInDataSourceValidationRule(
			validationContext,
			tableId,
			dataSource);

		foreach (var rule in 
			SourceFilterRules(validationContext, loader, dataSource, tableId, parameterResolver))
			yield return rule;
	}
	
	private IEnumerable<IValidationRule> SourceFilterRules(
		ValidationContext validationContext, 
		IFromDataSourceTableLoader loader,
		IDataSourceReference dataSource,
		VirtualTableId tableId,
		IParameterResolver parameterResolver)
	{
		// Pairs the resolved data source with the table id; this pair is the key for the schema
		// lookup and for the missing-schema rule.
		var virtualDataSupplier = new VirtualDataSupplier(
			dataSource.Resolve(),
			tableId);
		var dataSupplierSourceSchemas = loader.DataSupplierSourceTablesSchemas;
		if (dataSupplierSourceSchemas.HasSchema(
			    virtualDataSupplier.DataSource,
			    virtualDataSupplier.TableId))
		{
			var sourceTableSchema = 
				dataSupplierSourceSchemas.GetSchema(
					virtualDataSupplier.DataSource,
					virtualDataSupplier.TableId);
			// The factory gets only this one table's schema, so filter clause rules are checked
			// against that schema alone.
			var ruleSetFactory = new FromDataSourceTableLoaderFilterClauseRuleSetFactory(
				loader,
				parameterResolver,
				sourceTableSchema.ToEnumerable(),
				_dataSuppliersLoaderFilterClauseRuleSet);

			return _sourceFilterRuleSet
				.GetRules(
					validationContext,
					loader,
					ruleSetFactory);
		}

		// The table-exists rule was already yielded by GetRules, so a missing schema adds only
		// this rule in place of the filter rules.
		return new DataSupplierSchemaExistsValidationRule(
			validationContext,
			loader,
			virtualDataSupplier).ToEnumerable();
	}
}
