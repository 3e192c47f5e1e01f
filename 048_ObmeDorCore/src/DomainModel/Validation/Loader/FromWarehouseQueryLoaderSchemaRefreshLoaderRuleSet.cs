/*
 * Validation rule set for warehouse query loaders during schema refresh. It is registered as a
 * single instance, forwards its SQL validator, both SQL statement parsers and the parameter token
 * resolver to the base class, and contributes no rules of its own.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
namespace ObmeDor.Core.DomainModel.Validation.Loader;

/// <summary>
/// Validation rule set for testing a warehouse query loader against validation rules for <see cref="ValidationContext.SchemaRefresh"/>.
/// </summary>
[SingleInstance]
public class FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet : FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSetBase
{
	/// <summary>
	/// The base constructor takes the allow-unparsed parser before the no-unparsed parser, so the
	/// two parsers are passed on in a different order than they are received here.
	/// </summary>
	public FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSet ( WarehouseQuerySqlValidator warehouseQuerySqlValidator, AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser, IParameterTokenResolver parameterTokenResolver, NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser )
		: base ( warehouseQuerySqlValidator, allowUnparsedPipelinesSqlStatementsParser, noUnparsedPipelinesSqlStatementsParser, parameterTokenResolver )
	{
	}


	protected override IEnumerable<IValidationRule> DerivedGetRules ( IValidationContext validationContext, IFromWarehouseQueryLoader loader )
	{
		// Returning an empty sequence means this derived hook adds no extra rules for this
		// context.
		yield break;
	}
}
