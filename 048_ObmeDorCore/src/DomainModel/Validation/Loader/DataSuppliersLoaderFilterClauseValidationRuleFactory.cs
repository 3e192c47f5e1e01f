/*
 * Builds the schema validation rules for a loader filter clause when the loader reads from one or
 * more data suppliers. Each entry in the supplier list pairs a supplier with its source table
 * schema, and each overridden hook yields rules per entry, so the clause is checked against every
 * supplier. The rules are produced lazily with yield, which means the list and the primary
 * supplier are read only when the caller enumerates them. The primary supplier decides which
 * column-exists rule a supplier gets. Parameter rules need the primary supplier's data source, so
 * none are produced without a primary supplier.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class DataSuppliersLoaderFilterClauseValidationRuleFactory : LoaderFilterClauseValidationRuleFactory
{
    readonly IVirtualDataSupplier primaryDataSupplier;
    /// <summary>
    /// One entry per supplier. The number of rules from each hook below grows with this list, and
    /// an empty list yields none.
    /// </summary>
    private readonly IReadOnlyList<DataSupplierSourceTableSchema> dataSupplierSchemas;
    readonly IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge;
    readonly IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider;
    readonly ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker;
    readonly IDataSupplierParameterResolverFactory parameterResolverFactory;

    public DataSuppliersLoaderFilterClauseValidationRuleFactory(IValidationContext validationContext, IVirtualDataSupplier primaryDataSupplier, IReadOnlyList<DataSupplierSourceTableSchema> dataSupplierSchemas, IParameterResolver parameterResolver, IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge, IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider, ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker, IDataSupplierParameterResolverFactory parameterResolverFactory) : base(validationContext, parameterResolver)
    {
        this.primaryDataSupplier = primaryDataSupplier;
        this.dataSupplierSchemas = dataSupplierSchemas;
        this.canConvertSourceValueJudge = canConvertSourceValueJudge;
        this.sourceDataTypeNameProvider = sourceDataTypeNameProvider;
        this.sourceDataTypeCompatibilityChecker = sourceDataTypeCompatibilityChecker;
        this.parameterResolverFactory = parameterResolverFactory;
    }

    /// <summary>
    /// Yields one literal-compatibility rule per supplier schema. For example, three suppliers
    /// produce three rules, each checking the literal against that supplier's columns.
    /// </summary>
    protected override IEnumerable<IValidationRule> GetLiteralSchemaRules(LiteralLoaderClauseExpression expression)
    {
        foreach (var dataSupplierAndSchema in dataSupplierSchemas)
            yield return new LoaderClauseLiteralValueIsCompatibleWithColumnDataTypeValidationRule(ValidationContext, ValidationContext.LoaderFilterClause, expression, dataSupplierAndSchema.SourceTableSchema, canConvertSourceValueJudge, sourceDataTypeNameProvider);
    }

    /// <summary>
    /// Yields three rules per supplier, in this order: column exists, column data type, and column
    /// data type same. Two suppliers give six rules.
    /// </summary>
    protected override IEnumerable<IValidationRule> GetColumnSchemaRules(ColumnLoaderClauseExpression expression)
    {
        foreach (var dataSupplierAndSchema in dataSupplierSchemas)
        {
            yield return CreateColumnExistsRule(expression, dataSupplierAndSchema, primaryDataSupplier);
            yield return new FromDataSourceTableLoaderClauseValueColumnDataTypeValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, dataSupplierAndSchema.DataSupplier, sourceDataTypeCompatibilityChecker);
            yield return new FromDataSourceTableLoaderClauseValueColumnDataTypeSameValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, dataSupplierAndSchema.DataSupplier, sourceDataTypeCompatibilityChecker);
        }
    }

    protected override IEnumerable<IValidationRule> GetParameterSchemaRules(ParameterLoaderClauseExpression expression)
    {
        // Without a primary supplier no parameter rules are yielded at all, because each resolver
        // below is built from the primary supplier's data source.
        if (primaryDataSupplier == null)
            yield break;

        foreach (var dataSupplierAndSchema in dataSupplierSchemas)
        {
            // A separate resolver is made for each supplier from the model, the primary data
            // source and that supplier. This means a parameter is resolved in the context of each
            // supplier in turn, not with the resolver passed to the base class.
            var parameterResolver = parameterResolverFactory.Create(ValidationContext.Model, primaryDataSupplier.DataSource, dataSupplierAndSchema.DataSupplier);
            // Checks that the resolved parameter's data type can be converted against this
            // supplier's schema.
            yield return new LoaderClauseValueParameterDataTypeValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, parameterResolver, canConvertSourceValueJudge, sourceDataTypeNameProvider);
        }
    }

    /// <summary>
    /// Picks the column-exists rule by comparing the supplier with the primary using Equals. For a
    /// list [A, B] with A as the primary, A gets the primary-supplier rule and B gets the
    /// additional-supplier rule. The argument has the same value as the primaryDataSupplier field.
    /// </summary>
    IValidationRule CreateColumnExistsRule(ColumnLoaderClauseExpression expression, DataSupplierSourceTableSchema dataSupplierAndSchema, IVirtualDataSupplier primaryDataSupplier)
    {
        if (!dataSupplierAndSchema.DataSupplier.Equals(primaryDataSupplier))
            return new FromDataSourceTableLoaderClauseValueColumnExistsInAdditionalDataSupplierValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, dataSupplierAndSchema.DataSupplier);

        return new FromDataSourceTableLoaderClauseValueColumnExistsInPrimaryDataSupplierValidationRule(ValidationContext, expression, dataSupplierAndSchema.SourceTableSchema, dataSupplierAndSchema.DataSupplier);
    }
}
