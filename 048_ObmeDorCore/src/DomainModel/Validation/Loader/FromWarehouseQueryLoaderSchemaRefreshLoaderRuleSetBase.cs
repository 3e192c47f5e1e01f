/*
 * Supplies the common rule sequence for warehouse query loaders and lets subclasses append their
 * own rules. GetRules is an iterator with four stages. It first rebinds the context to the loader,
 * then yields rules that apply whatever the SQL text is. For a non-blank statement it adds parsing
 * and table-reference rules, and it finishes with whatever DerivedGetRules yields. The SQL
 * validator, the two parsers and the parameter token resolver are fixed at construction and shared
 * by every call. The parameter resolver and connection provider are supplied per call.
 */
using ObmeDor.Core.DomainModel.Parameters;
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using System.Collections.Generic;
    using Parameters;
    using Pipelines.Loaders;
    using Relational.Query;
    using SqlParser;
    using Transform;
    using Pelvazo.Text;

    public abstract class FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSetBase
    {
        private readonly WarehouseQuerySqlValidator _warehouseQuerySqlValidator;
        private readonly AllowUnparsedPipelinesSqlStatementsParser _allowUnparsedPipelinesSqlStatementsParser;
        private readonly NoUnparsedPipelinesSqlStatementsParser _noUnparsedPipelinesSqlStatementsParser;
        private readonly IParameterTokenResolver _parameterTokenResolver;
        
        public IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext,
            IFromWarehouseQueryLoader loader,
            IParameterResolver parameterResolver,
            IModelConnectionProvider modelConnectionProvider)
        {
            // The with expression copies the context with Loader set, so every yielded rule,
            // derived ones included, sees this loader while the caller's context stays as it was.
            validationContext = validationContext with {Loader = loader};
            yield return new FromWarehouseQueryLoaderHasExpressionValidationRule(validationContext, loader);
            yield return new FromQueryLoaderMissingDependencyValidationRule(validationContext);
            // Parameter existence is checked even for a blank statement. The checker pairs the
            // shared token resolver with the per-call parameter resolver.
            yield return new PipelineExpressionParametersExistValidationRule(
                validationContext,
                loader.SqlStatement.Statement,
                new ExpressionParametersExistChecker(_parameterTokenResolver, parameterResolver),
                ValidationCode.FromWarehouseSqlLoaderQueryParameterDoesNotExist);

            // Blank or whitespace-only SQL skips every statement-parsing rule in this block.
            if (loader.SqlStatement.Statement.IsNotEmptyOrWhiteSpace())
            {
                // The expression-validity and unparsed-token rules are added only when the loader
                // already carries a validation message. Without one, only the syntax and reference
                // rules follow.
                if (!loader.ValidationMessage.IsNullOrEmpty())
                {
                    yield return new SqlStatementExpressionValidValidationRule(
                        validationContext,
                        loader.SqlStatement,
                        _warehouseQuerySqlValidator);
                    // This rule uses the parser that allows unparsed tokens; the syntax and
                    // reference rules below use the one that does not.
                    yield return new FromWarehouseQueryLoaderDoesNotHaveUnparsedTokensValidationRule(
                        validationContext,
                        loader.SqlStatement,
                        _allowUnparsedPipelinesSqlStatementsParser);
                }

                yield return new SqlStatementSyntaxCorrectValidationRule(
                    validationContext,
                    loader.SqlStatement,
                    _noUnparsedPipelinesSqlStatementsParser);
                    
                // The warehouse and staging reference rules share the no-unparsed parser and the
                // per-call connection provider.
                yield return new SqlStatementDoesNotReferenceWarehouseTableValidationRule(
                    validationContext,
                    loader.SqlStatement,
                    modelConnectionProvider,
                    _noUnparsedPipelinesSqlStatementsParser);
                    
                yield return new SqlStatementDoesNotReferenceStagingTableValidationRule(
                    validationContext,
                    loader.SqlStatement,
                    modelConnectionProvider,
                    _noUnparsedPipelinesSqlStatementsParser);
            }

            // Derived rules always come last and receive the rebound context, not the one the
            // caller passed.
            foreach (IValidationRule rule in DerivedGetRules(validationContext, loader))
                yield return rule;
        }

        protected abstract IEnumerable<IValidationRule> DerivedGetRules(
            IValidationContext validationContext,
            IFromWarehouseQueryLoader loader);

        protected FromWarehouseQueryLoaderSchemaRefreshLoaderRuleSetBase(
            WarehouseQuerySqlValidator warehouseQuerySqlValidator,
            AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser,
            NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser,
            IParameterTokenResolver parameterTokenResolver)
        {
            _warehouseQuerySqlValidator = warehouseQuerySqlValidator;
            _allowUnparsedPipelinesSqlStatementsParser = allowUnparsedPipelinesSqlStatementsParser;
            _noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
            _parameterTokenResolver = parameterTokenResolver;
        }
    }
}
