/*
 * Builds the ordered, lazily produced rules for a SQL expression calculation. It always yields the
 * has-expression rule and stops there when the expression is empty or whitespace. Otherwise it
 * adds a parameter-existence check, then two SQL validity rules only when the stored status is
 * error, and finally the unparsed-token and warehouse/staging reference rules. The injected
 * parsers, validator and connection provider are shared by every rule produced.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel.Validation.Transform.Rules;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class SqlExpressionCalculationSettingsRuleSet : ISqlExpressionCalculationSettingsRuleSet
    {
        private readonly IModelConnectionProvider modelConnectionProvider;
        private readonly CalculationSqlValidator calculationSqlValidator;
        private readonly AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser;
        private readonly NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser;
        private readonly IParameterTokenResolver parameterTokenResolver;

        public SqlExpressionCalculationSettingsRuleSet(
            IModelConnectionProvider modelConnectionProvider,
            CalculationSqlValidator calculationSqlValidator,
            AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser,
            NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser,
            IParameterTokenResolver parameterTokenResolver)
        {
            this.modelConnectionProvider = modelConnectionProvider;
            this.calculationSqlValidator = calculationSqlValidator;
            this.allowUnparsedPipelinesSqlStatementsParser = allowUnparsedPipelinesSqlStatementsParser;
            this.noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
            this.parameterTokenResolver = parameterTokenResolver;
        }

        /// <summary>
        /// Because this is an iterator, nothing runs until the caller enumerates, and
        /// settings.Expression and settings.Status are read at that point.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(
            IHydratedSqlExpressionCalculationSettings settings,
            IParameterResolver parameterResolver,
            IValidationContext validationContext,
            IPipelineTableSchema preTransformSchema)
        {
            yield return new CalculatedColumnHasExpressionValidationRule(validationContext, settings);

            // With no expression there is nothing to parse, so only the has-expression rule comes
            // out. For example, an Expression of "  " yields exactly one rule.
            if (!settings.Expression.IsNotEmptyOrWhiteSpace()) yield break;

            // The checker pairs the injected token resolver with the caller's parameter resolver,
            // so parameters are looked up in the caller's scope.
            yield return new PipelineExpressionParametersExistValidationRule(validationContext, settings.Expression, new ExpressionParametersExistChecker(this.parameterTokenResolver, parameterResolver), ValidationCode.CalculationParametersDoNotExist);

            // Validity and syntax rules are added only when the calculation's status is error.
            // Valid and untested statuses skip them, so those cases yield five rules in all.
            if (IsCalculationInError(settings.Status))
            {
                yield return new CalculatedColumnExpressionValidValidationRule(validationContext, settings, this.calculationSqlValidator);
                yield return new CalculationSyntaxCorrectValidationRule(validationContext, noUnparsedPipelinesSqlStatementsParser, settings, preTransformSchema);
            }

            // The unparsed-token rule uses the parser that tolerates unparsed pipelines, while the
            // syntax and table-reference rules use the strict parser.
            yield return new CalculationDoesNotHaveUnparsedTokensValidationRule(validationContext, settings, allowUnparsedPipelinesSqlStatementsParser);
            yield return new CalculationDoesNotReferenceWarehouseTableValidationRule(validationContext, settings, modelConnectionProvider, noUnparsedPipelinesSqlStatementsParser);
            yield return new CalculationDoesNotReferenceStagingTableValidationRule(validationContext, settings, modelConnectionProvider, noUnparsedPipelinesSqlStatementsParser);
        }

        /// <summary>
        /// Maps the three status cases to a flag, and only the error case gives true.
        /// </summary>
        private static bool IsCalculationInError(CalculationStatus calculationSettingsStatus)
        {
            return calculationSettingsStatus.Match(
                valid => false,
                untested => false,
                error => true);
        }
    }
}
