/*
 * Builds the schema validation rules for a loader filter clause when the loader reads from a data
 * source query with one known schema. Each overridden hook yields a fixed set of rules against
 * that schema: one rule for a literal, three for a column (exists, data type, data type same), and
 * one for a parameter. The parameter resolver given to the constructor goes to the base class and
 * is also kept here for the parameter rule, so literal, column and parameter checks all work
 * against the same schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromDataSourceQueryLoaderFilterClauseValidationRuleFactory : LoaderFilterClauseValidationRuleFactory
{
    /// <summary>
    /// The single schema that every rule from this factory validates against, whatever kind of
    /// expression it is.
    /// </summary>
    private readonly ISourceSchema schema;
    private readonly ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker;
    private readonly IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge;
    private readonly IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider;
    /// <summary>
    /// The same resolver instance that is passed to the base constructor, kept so the parameter
    /// rule can resolve the parameter's type.
    /// </summary>
    private readonly IParameterResolver _parameterResolver;

    public FromDataSourceQueryLoaderFilterClauseValidationRuleFactory(IValidationContext validationContext,
        ISourceSchema schema, IParameterResolver parameterResolver, 
        ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker,
        IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge,
        IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider)
        : base(validationContext, parameterResolver)
    {
        this.schema = schema;
        this.sourceDataTypeCompatibilityChecker = sourceDataTypeCompatibilityChecker;
        this.canConvertSourceValueJudge = canConvertSourceValueJudge;
        this.sourceDataTypeNameProvider = sourceDataTypeNameProvider;
        _parameterResolver = parameterResolver;
    }

    protected override IEnumerable<IValidationRule> GetLiteralSchemaRules(LiteralLoaderClauseExpression expression)
    {
        yield return new LoaderClauseLiteralValueIsCompatibleWithColumnDataTypeValidationRule(ValidationContext, ValidationContext.LoaderFilterClause, expression, schema, canConvertSourceValueJudge, sourceDataTypeNameProvider);
    }

    /// <summary>
    /// The three column rules come in this order: the column exists, its data type is compatible,
    /// and its data type is the same.
    /// </summary>
    protected override IEnumerable<IValidationRule> GetColumnSchemaRules(ColumnLoaderClauseExpression expression)
    {
        yield return new FromDataSourceQueryLoaderClauseValueColumnExistsValidationRule(ValidationContext, expression, schema);
        yield return new FromDataSourceQueryLoaderClauseValueColumnDataTypeValidationRule(ValidationContext, expression, schema, sourceDataTypeCompatibilityChecker);
        yield return new FromDataSourceQueryLoaderClauseValueColumnDataTypeSameValidationRule(ValidationContext, expression, schema, sourceDataTypeCompatibilityChecker);
    }

    /// <summary>
    /// One rule checks that the parameter's resolved type can be converted for comparison against
    /// the schema.
    /// </summary>
    protected override IEnumerable<IValidationRule> GetParameterSchemaRules(ParameterLoaderClauseExpression expression)
    {
        yield return new LoaderClauseValueParameterDataTypeValidationRule(ValidationContext, expression, schema, _parameterResolver, canConvertSourceValueJudge, sourceDataTypeNameProvider);
    }
}
