/*
 * Turns a loader filter's clause group into summary nodes for display. Each direct child is either
 * a clause or a nested group. A clause is rendered by CreateClauseNode as column, operator and
 * right operand. A nested group is handed to the injected summary provider together with
 * CreateClauseNode, so clauses at every depth render the same way. The query is deferred, so
 * nothing is built until the result is enumerated.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.UI.Models.Loader;
using GarmeFen.Core.Localization;
using ObmeDor.UI.Localization;
namespace ObmeDor.UI.Models;

using Loader.Filter;
using Shared;
using Step.Filter;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

[SingleInstance(As = new[] { typeof(ISourceFilterGroupSummaryBuilder) })]
public class SourceFilterGroupSummaryBuilder : ISourceFilterGroupSummaryBuilder
{
    private readonly ClauseFilterNodeSummaryProvider filterNodeSummaryProvider;

    public SourceFilterGroupSummaryBuilder(ClauseFilterNodeSummaryProvider filterNodeSummaryProvider)
    {
        this.filterNodeSummaryProvider = filterNodeSummaryProvider;
    }


    public IEnumerable<ISummaryNode> Build(IMutableClauseGroup<LoaderClause> item)
        => from child in item.Children
           select child.Match(CreateClauseNode, @group => filterNodeSummaryProvider.Summarize(@group, CreateClauseNode));


    private static ISummaryNode CreateClauseNode(LoaderClause clause)
        => new ClauseNode(
            new ClauseOperandNode(clause.ColumnName, ClauseExpressionType.Column),
            new ExpressionOperatorNode(GetOperatorString(clause)),
            CreateRightOperandNode(clause.ValueExpression)
        );


    private static string GetOperatorString(LoaderClause clause)
    {
        string result = clause.Operator.GetLocalized();

        // A negated clause reads as the localized not word, a space, then the operator text.
        return !clause.Not
            ? result
            : $"{PipelineText.Relationships_Not} {result}";
    }


    // A null expression, or a null match result, yields an empty operand node, so the clause node
    // never gets a null right operand.
    private static ClauseOperandNode CreateRightOperandNode(ILoaderClauseExpression? expression)
        => expression?.Match(
               column: column
                   => new ClauseOperandNode(column.ColumnName, ClauseExpressionType.Column),
               literal: literal
                   => new ClauseOperandNode(literal.Value, ClauseExpressionType.Literal),
               parameter: parameter
                   => new ClauseOperandNode(parameter.Name.Value, ClauseExpressionType.Parameter)
           ) ?? new ClauseOperandNode(string.Empty, ClauseExpressionType.Empty);
}
