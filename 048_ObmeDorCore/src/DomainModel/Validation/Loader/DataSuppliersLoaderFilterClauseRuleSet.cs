/*
 * Lazily builds the validation rules for one loader filter clause, checked against several data
 * suppliers' source table schemas. GetRules puts the clause on a copy of the validation context
 * and yields a rule that the clause names a column. If the clause has a value expression, it then
 * yields the rules a nested factory builds for it, and finally three rules per supplier schema.
 * The nested factory extends LoaderFilterClauseValidationRuleFactory and supplies schema rules for
 * literal, column and parameter value expressions, repeated across every supplier schema.
 * Column-existence rules come in primary and additional variants, chosen by comparing each
 * supplier with the primary one.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

/// <summary>
/// Holds only constructor-injected services and no per-call state, so one shared instance can serve
/// every clause.
/// </summary>
[SingleInstance]
public class DataSuppliersLoaderFilterClauseRuleSet(IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge, IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider,
	ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker, IDataSupplierParameterResolverFactory parameterResolverFactory)
{
    /// <summary>
    /// This is an iterator, so no rule is created until the result is enumerated. Example: a clause
    /// with a value expression and two supplier schemas yields the column rule, then the value
    /// expression rules, then six per-schema rules.
    /// </summary>
    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, LoaderClause clause,
		IParameterResolver parameterResolver, IVirtualDataSupplier? primaryDataSupplier,
		IReadOnlyList<DataSupplierSourceTableSchema> dataSupplierSchemas)
    {
	    // The with expression makes a copy that carries the clause. The nested factory later reads
	    // LoaderFilterClause from this context, so this step must come before the factory is
	    // built.
	    validationContext = validationContext with { LoaderFilterClause = clause };

	    yield return new LoaderClauseHasColumnValidationRule(validationContext);

	    // With no value expression, only the column rule and the per-schema rules are produced.
	    if (clause.ValueExpression is not null)
	    {
			foreach (var rule in ValueExpressionRules(validationContext, clause.ValueExpression, primaryDataSupplier, dataSupplierSchemas, parameterResolver))
			    yield return rule;
	    }

	    // An empty schema list leaves only the clause-level rules.
	    foreach (var supplierAndSchema in dataSupplierSchemas)
        {
	        yield return CreateColumnExistsRule(supplierAndSchema, primaryDataSupplier, validationContext);
	        yield return new FromDataSourceTableLoaderClauseStringOperatorValidationRule(validationContext, supplierAndSchema.SourceTableSchema, supplierAndSchema.DataSupplier, sourceDataTypeNameProvider);
	        yield return new LoaderClauseValueIsNotColumnValidationRule(validationContext, clause, supplierAndSchema.DataSupplier.DataSource.Capabilities);
        }
    }

    private IEnumerable<IValidationRule> ValueExpressionRules(IValidationContext validationContext, ILoaderClauseExpression valueExpression, IVirtualDataSupplier? primaryDataSupplier,
	    IReadOnlyList<DataSupplierSourceTableSchema> dataSupplierSchemas, IParameterResolver parameterResolver)
    {
        // A new factory is built for each value expression, carrying the per-call schemas and
        // resolver along with the shared services.
        var factory = new DataSuppliersLoaderFilterClauseValidationRuleFactory(validationContext, primaryDataSupplier, dataSupplierSchemas, parameterResolver,
	        canConvertSourceValueJudge, sourceDataTypeNameProvider, sourceDataTypeCompatibilityChecker, parameterResolverFactory);

        return factory.GetRules(valueExpression);
    }

    /// <summary>
    /// A supplier that the supplier's own Equals says differs from the primary one gets the
    /// additional-supplier existence rule; the primary supplier gets the primary variant.
    /// </summary>
    private static IValidationRule CreateColumnExistsRule(DataSupplierSourceTableSchema supplierAndSchema, IVirtualDataSupplier? primaryDataSupplier, IValidationContext validationContext)
    {
	    if (!supplierAndSchema.DataSupplier.Equals(primaryDataSupplier))
		    return new FromDataSourceTableLoaderClauseColumnExistsInAdditionalDataSupplierValidationRule(validationContext, supplierAndSchema.SourceTableSchema, supplierAndSchema.DataSupplier);

	    return new FromDataSourceTableLoaderClauseColumnExistsInPrimaryDataSupplierValidationRule(validationContext, supplierAndSchema.SourceTableSchema, supplierAndSchema.DataSupplier);
    }

    private class DataSuppliersLoaderFilterClauseValidationRuleFactory(IValidationContext validationContext, IVirtualDataSupplier? primaryDataSupplier,
	    IReadOnlyList<DataSupplierSourceTableSchema> dataSupplierSchemas, IParameterResolver parameterResolver,
	    IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge, IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider,
	    ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker, IDataSupplierParameterResolverFactory parameterResolverFactory)
	    : LoaderFilterClauseValidationRuleFactory(validationContext, parameterResolver)
    {
        /// <summary>
        /// Yields one literal compatibility rule per supplier schema, each checked against the
        /// clause stored in the context.
        /// </summary>
        protected override IEnumerable<IValidationRule> GetLiteralSchemaRules(LiteralLoaderClauseExpression expression)
        {
            foreach (var dataSupplierAndSchema in dataSupplierSchemas)
            {
                yield return new LoaderClauseLiteralValueIsCompatibleWithColumnDataTypeValidationRule(ValidationContext, ValidationContext.LoaderFilterClause, expression,
                    dataSupplierAndSchema.SourceTableSchema, canConvertSourceValueJudge, sourceDataTypeNameProvider);
            }
        }

        protected override IEnumerable<IValidationRule> GetColumnSchemaRules(ColumnLoaderClauseExpression expression)
        {
            foreach (var dataSupplierAndSchema in dataSupplierSchemas)
            {
                yield return CreateColumnExistsRule(expression, dataSupplierAndSchema);
                yield return new FromDataSourceTableLoaderClauseValueColumnDataTypeValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema,
                    dataSupplierAndSchema.DataSupplier, sourceDataTypeCompatibilityChecker);
                yield return new FromDataSourceTableLoaderClauseValueColumnDataTypeSameValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, dataSupplierAndSchema.DataSupplier, sourceDataTypeCompatibilityChecker);
            }
        }

        /// <summary>
        /// Without a primary supplier there is no data source to build a resolver from, so no
        /// parameter rules are produced.
        /// </summary>
        protected override IEnumerable<IValidationRule> GetParameterSchemaRules(ParameterLoaderClauseExpression expression)
        {
	        if (primaryDataSupplier is null)
		        yield break;

	        foreach (var dataSupplierAndSchema in dataSupplierSchemas)
            {
				// Each schema gets its own resolver, built from the model, the primary supplier's
				// data source and that schema's supplier, so the parameter's type is checked per
				// supplier.
				var valueExpressionParameterResolver = parameterResolverFactory.Create(ValidationContext.Model, primaryDataSupplier.DataSource, dataSupplierAndSchema.DataSupplier);
				yield return new LoaderClauseValueParameterDataTypeValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, valueExpressionParameterResolver,
					canConvertSourceValueJudge, sourceDataTypeNameProvider);
			}
		}

        /// <summary>
        /// Uses the same primary-versus-additional split as the outer CreateColumnExistsRule,
        /// applied to the column named by the value expression rather than the clause column.
        /// </summary>
        private IValidationRule CreateColumnExistsRule(ColumnLoaderClauseExpression expression, DataSupplierSourceTableSchema dataSupplierAndSchema)
        {
	        if (!dataSupplierAndSchema.DataSupplier.Equals(primaryDataSupplier))
		        return new FromDataSourceTableLoaderClauseValueColumnExistsInAdditionalDataSupplierValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, dataSupplierAndSchema.DataSupplier);

	        return new FromDataSourceTableLoaderClauseValueColumnExistsInPrimaryDataSupplierValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema,
		        dataSupplierAndSchema.DataSupplier);
		}
	}
}
