/*
 * Validation rule that parses the calculation's SQL expression with a parser that tolerates
 * unparsed pipeline references, then collects the table references the parsed expression selects
 * from. The check passes only when none of those references is an unparsed pipeline node, and a
 * failure is reported as a warning. Validate must run before MessageArguments is read, because the
 * message lists the pipeline names that Validate stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculationDoesNotHaveUnparsedTokensValidationRule : IValidationRule
    {
        private readonly IHydratedSqlExpressionCalculationSettings calculationSettings;
        private readonly AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser;
        /// <summary>
        /// Filled by Validate with the unparsed nodes from the last successful parse; left
        /// unchanged when parsing returns null.
        /// </summary>
        private IReadOnlyList<UnparsedPipelineTableNode> _unparsedNodes;

        public CalculationDoesNotHaveUnparsedTokensValidationRule(IValidationContext validationContext, IHydratedSqlExpressionCalculationSettings calculationSettings,
            AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser)
        {
            this.calculationSettings = calculationSettings;
            this.allowUnparsedPipelinesSqlStatementsParser = allowUnparsedPipelinesSqlStatementsParser;
            ValidationContext = validationContext;
        }
        
        public Enum Code => ValidationCode.CalculationPrerequisiteMissing;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;
        /// <summary>
        /// Pipeline names joined with ", ", e.g. nodes for pipelines A and B give "A, B".
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_unparsedNodes
                .Select(n => n.PipelineName)
                .Join(", "));

        public Boolean? Validate()
        {
            var parsedExpression = allowUnparsedPipelinesSqlStatementsParser.ParseExpression(calculationSettings.Expression);

            
            // A null parse result gives null, so the rule reports neither pass nor fail.
            if (parsedExpression == null)
            {
                return null;
            }

            var sourceReferences = new SelectSourceTableReferencesProvider().GetTableReferences(parsedExpression);
            _unparsedNodes = sourceReferences.OfType<UnparsedPipelineTableNode>().ToList();

            // True when the reference list held no unparsed pipeline nodes.
            return _unparsedNodes.None();
        }
    }
}
