/*
 * Turns a relationship's clause group into summary nodes for display. Build walks the group's
 * direct children. Each clause becomes a ClauseNode made of a foreign key operand, operator text
 * and a primary key operand. Each nested group goes to the shared ClauseFilterNodeSummaryProvider
 * along with the same clause-building callback, so clauses at any depth are built by
 * CreateClauseNode. Each operand is read by IClauseExpressionSummarizer against its own side's
 * schema.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    /// <summary>
    /// Registered with Autofac as one shared instance, resolved through the interface named in As.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRelationshipClauseGroupSummaryBuilder) })]
    public class RelationshipClauseGroupSummaryBuilder : IRelationshipClauseGroupSummaryBuilder
    {
        private readonly IClauseExpressionSummarizer expressionSummarizer;
        private readonly ClauseFilterNodeSummaryProvider summaryProvider;

        public RelationshipClauseGroupSummaryBuilder(
            IClauseExpressionSummarizer expressionSummarizer,
            ClauseFilterNodeSummaryProvider summaryProvider)
        {
            this.expressionSummarizer = expressionSummarizer;
            this.summaryProvider = summaryProvider;
        }

        // The Select is deferred, so the summarizer and provider run only when the caller
        // enumerates the result, and again on each later enumeration.
        public IEnumerable<ISummaryNode> Build(IClauseGroupState<IRelationshipClauseState> item, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema)
        {
            // The callback passed with a nested group lets the provider turn the clauses inside it
            // back into ClauseNodes, using the same two schemas.
            return item.Children.Select(
                n => n.Match(
                    clause => this.CreateClauseNode(clause, foreignKeySchema, primaryKeySchema),
                    group => this.summaryProvider.Summarize(group, clause => this.CreateClauseNode(clause, foreignKeySchema, primaryKeySchema))));
        }

        private ISummaryNode CreateClauseNode(IRelationshipClauseState clause, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema)
        {
            var left = this.GetSummaryForExpression(clause.ForeignKeyExpression, foreignKeySchema);
            var type = new ExpressionOperatorNode(GetOperatorString(clause));
            var right = this.GetSummaryForExpression(clause.PrimaryKeyExpressionState, primaryKeySchema);

            return new ClauseNode(left, type, right);
        }

        // The two overloads are chosen by the expression's static type: the foreign key expression
        // is read against the foreign key schema, the primary key expression state against the
        // primary key schema.
        private ClauseOperandNode GetSummaryForExpression(IFlexibleRelationshipForeignKeyClauseExpression expression, IPipelineTableSchema foreignKeySchema)
        {
            // A clause whose operand is not set still gets a node, with empty text and the Empty
            // expression type.
            if (expression == null)
            {
                return new ClauseOperandNode(string.Empty, Models.Step.Filter.ClauseExpressionType.Empty);
            }

            return this.expressionSummarizer.Summarize(expression, foreignKeySchema);
        }

        private ClauseOperandNode GetSummaryForExpression(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression, IPipelineTableSchema primaryKeySchema)
        {
            if (expression == null)
            {
                return new ClauseOperandNode(string.Empty, Models.Step.Filter.ClauseExpressionType.Empty);
            }

            return this.expressionSummarizer.Summarize(expression, primaryKeySchema);
        }

        private static string GetOperatorString(IRelationshipClauseState clause)
        {
            var opString = clause.Operator.GetLocalized();
            // With Not set and an operator that localizes to "equals", the text is the
            // Relationships_Not string, a space, then "equals"; without Not it is the localized
            // operator alone.
            return clause.Not ? ObmeDor.UI.Localization.PipelineText.Relationships_Not + " " + opString : opString;
        }
    }
}
