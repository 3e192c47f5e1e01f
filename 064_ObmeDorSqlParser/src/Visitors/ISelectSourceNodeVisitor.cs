/*
 * Declares two visitor contracts, one with a method per FROM-clause source node kind and one with
 * a method per query node kind. A class implementing both, as the alias collector does, can
 * descend from a query into its sources and from subquery sources back into queries.
 */
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;


namespace ObmeDor.SqlParser.Visitors;


public interface ISelectSourceNodeVisitor<out T>
{
    T Visit(ListSelectSourceNode listSelectSourceNode);
    T Visit(TableSelectSourceNode tableSelectSourceNode);
    T Visit(FunctionSelectSourceNode functionSelectSourceNode);
    T Visit(JoinSelectSourceNode joinSelectSourceNode);
    T Visit(ApplySelectSourceNode applySelectSourceNode);
    T Visit(PivotSelectSourceNode pivotSelectSourceNode);
    T Visit(SubQuerySelectSourceNode subQuerySelectSourceNode);
    T Visit(EmptyNode emptyNode);
}



public interface IQueryNodeVisitor<out T>
{
    T Visit(UnionNode unionNode);
    T Visit(SelectNode selectNode);
}
