/*
 * Turns a filter clause group into summary nodes, one per direct child. A plain clause becomes a
 * triple of column, operator and value expression. A nested group goes to the filter summary
 * provider together with a callback to the same clause renderer, so clauses at every depth render
 * alike. Column names come from the step schema, and value expressions from the injected
 * expression summarizer.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.UI.Localization;
using GarmeFen.Core.Localization;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step.Filter;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [SingleInstance(As = new[] {typeof (IFilterClauseGroupSummaryBuilder)})]
    public class FilterClauseGroupSummaryBuilder : IFilterClauseGroupSummaryBuilder
    {
        private readonly IClauseExpressionSummarizer _expressionSummarizer;
        private readonly ClauseFilterNodeSummaryProvider _filterSummaryProvider;

        public FilterClauseGroupSummaryBuilder(IClauseExpressionSummarizer expressionSummarizer, ClauseFilterNodeSummaryProvider filterSummaryProvider)
        {
            _expressionSummarizer = expressionSummarizer;
            _filterSummaryProvider = filterSummaryProvider;
        }

        // The Select is lazy, so the children are summarized again each time the returned sequence
        // is enumerated.
        public IEnumerable<ISummaryNode> Build(IMutableClauseGroup<Clause> item, IPipelineTableSchema stepSchema)
            => item.Children.Select(n
                                        => n.Match(clause => CreateClauseNode(clause, stepSchema),
                                                   group => _filterSummaryProvider.Summarize(group, clause => CreateClauseNode(clause, stepSchema))
                                                  )
                                   );

        private ISummaryNode CreateClauseNode(Clause clause, IPipelineTableSchema stepSchema)
        {
            var columnNode = new ClauseOperandNode(GetColumnName(clause.Column, stepSchema), ClauseExpressionType.Column);
            var operatorNode = new ExpressionOperatorNode(GetOperatorString(clause));
            var expressionNode = GetSummaryForExpression(clause.ValueExpression, stepSchema);

            return new ClauseNode(columnNode, operatorNode, expressionNode);
        }

        // The name comes from resolving the reference against the step schema with
        // GetLatestReference, not from anything stored on the clause itself.
        private static string GetColumnName(ILocalColumnReference columnReference, IPipelineTableSchema stepSchema)
            => columnReference.GetLatestReference(stepSchema).Name;

        private static string GetOperatorString(Clause clause)
        {
            // A negated clause gets the localized Not word and a space in front. For example,
            // operator text "X" with Not set becomes the Not text, a space, then "X".
            var clauseOperator = clause.Operator.GetLocalized();

            return clause.Not
                       ? PipelineText.Relationships_Not + " " + clauseOperator
                       : clauseOperator;
        }

        // A clause with no value expression still gets an operand node, with empty text and type
        // Empty, so every ClauseNode has all three parts.
        private ClauseOperandNode GetSummaryForExpression(IFilterClauseExpression expression, IPipelineTableSchema stepSchema)
            => expression is null
                   ? new ClauseOperandNode(string.Empty, ClauseExpressionType.Empty)
                   : _expressionSummarizer.Summarize(expression, stepSchema);
    }
}
