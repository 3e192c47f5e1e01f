/*
 * Adds the rules specific to warehouse query loaders on top of the base class, which receives the
 * SQL validator, both statement parsers and the parameter token resolver. DerivedGetRules lazily
 * yields three rules for each loader: source schema freshness, query freshness and expression
 * validity.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
	/// <summary>
	/// Validation rules for <see cref="IFromWarehouseQueryLoader"/>
	/// </summary>
	[SingleInstance]
	public class FromWarehouseQueryLoaderRuleSet : FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSetBase
	{
		/// <inheritdoc/>
		public FromWarehouseQueryLoaderRuleSet(WarehouseQuerySqlValidator warehouseQuerySqlValidator, AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser, IParameterTokenResolver parameterTokenResolver, NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser) 
			: base(warehouseQuerySqlValidator, allowUnparsedPipelinesSqlStatementsParser, noUnparsedPipelinesSqlStatementsParser, parameterTokenResolver)
		{
		}

		/// <inheritdoc/>
		protected override IEnumerable<IValidationRule> DerivedGetRules(IValidationContext validationContext, IFromWarehouseQueryLoader loader)
		{
			// The three rules are yielded in this fixed order, each built from the same context
			// and loader.
			yield return new FromWarehouseQueryLoaderSourceSchemaIsFreshValidationRule(validationContext, loader);
			yield return new FromWarehouseQueryLoaderQueryIsFreshValidationRule(validationContext, loader);
			yield return new FromQueryLoaderExpressionValidValidationRule(validationContext, loader);
		}
	}
}
