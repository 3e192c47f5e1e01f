/*
 * Each Match turns one of the parser's node interfaces into a choice with one function per
 * concrete node kind. The switch tests the node's runtime type arm by arm, top to bottom, and
 * returns the result of the first function whose type fits, so callers cover every kind without
 * casts. Accept builds on Match by passing the visitor's overloaded Visit method for every
 * parameter, so a visitor is just a bundle of those functions. A node of a kind no arm lists
 * throws ArgumentOutOfRangeException naming its runtime type. A null node also reaches the default
 * arm, where node.GetType() throws NullReferenceException instead.
 */
using System;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.SqlParser.SyntaxTree
{
    /// <summary>
    /// Dispatch over the kinds of query node.
    /// </summary>
    public static class QueryNodeExtensions
    {
        /// <summary>
        /// Arms are tried in order, so a node type that fitted both listed kinds would go to union.
        /// </summary>
        public static T Match<T>(this IQueryNode node, Func<UnionNode, T> union, Func<SelectNode, T> select) => node switch
        {
            UnionNode n => union(n),
            SelectNode n => select(n),
            _ => throw new ArgumentOutOfRangeException(nameof(node), node.GetType().Name, null)
        };

        /// <summary>
        /// Both arguments are the same method group; the compiler binds each to the Visit overload
        /// whose parameter matches that Func's input type. A new query node kind therefore needs a
        /// Match parameter, a switch arm and a Visit overload.
        /// </summary>
        public static T Accept<T>(this IQueryNode node, IQueryNodeVisitor<T> visitor) => node.Match(visitor.Visit, visitor.Visit);
    }

    /// <summary>
    /// Dispatch over the kinds of expression node. Count is a kind of aggregate and every function is
    /// a kind of expression list, so the more special kinds are tried first.
    /// </summary>
    public static class ExpressionNodeExtensions
    {
        /// <summary>
        /// Unlike the other node interfaces, expressions have no Accept, so expression code calls
        /// this Match with all nine functions directly. A plain ExpressionListNode reaches its own
        /// arm only after every function kind above it has failed to match.
        /// </summary>
        public static T Match<T>(
            this IExpressionNode node,
            Func<SimpleColumnNameNode, T> simpleColumnName,
            Func<QualifiedColumnNameNode, T> qualifiedColumnName,
            Func<CountNode, T> count,
            Func<AggregateFunctionNode, T> aggregateFunction,
            Func<RankingFunctionNode, T> rankingFunction,
            Func<NonDeterministicFunctionNode, T> nonDeterministicFunction,
            Func<SubSelectNode, T> subSelect,
            Func<ExpressionListNode, T> expressionList,
            Func<EmptyNode, T> empty) => node switch
        {
            SimpleColumnNameNode n => simpleColumnName(n),
            QualifiedColumnNameNode n => qualifiedColumnName(n),
            CountNode n => count(n),
            AggregateFunctionNode n => aggregateFunction(n),
            RankingFunctionNode n => rankingFunction(n),
            NonDeterministicFunctionNode n => nonDeterministicFunction(n),
            SubSelectNode n => subSelect(n),
            ExpressionListNode n => expressionList(n),
            EmptyNode n => empty(n),
            _ => throw new ArgumentOutOfRangeException(nameof(node), node.GetType().Name, null)
        };
    }

    /// <summary>
    /// Dispatch over the kinds of column name node.
    /// </summary>
    public static class ColumnNameNodeExtensions
    {
        /// <summary>
        /// The same two column-name kinds head the expression Match, so a column name seen as an
        /// expression and one seen as a column name reach their handlers in the same order.
        /// </summary>
        public static T Match<T>(this IColumnNameNode node, Func<SimpleColumnNameNode, T> simpleColumnName, Func<QualifiedColumnNameNode, T> qualifiedColumnName) => node switch
        {
            SimpleColumnNameNode n => simpleColumnName(n),
            QualifiedColumnNameNode n => qualifiedColumnName(n),
            _ => throw new ArgumentOutOfRangeException(nameof(node), node.GetType().Name, null)
        };

        public static T Accept<T>(this IColumnNameNode node, IColumnNameNodeVisitor<T> visitor) => node.Match(visitor.Visit, visitor.Visit);
    }

    /// <summary>
    /// Dispatch over the kinds of select source; <see cref="EmptyNode"/> stands for a missing FROM.
    /// </summary>
    public static class SelectSourceNodeExtensions
    {
        /// <summary>
        /// A select with no FROM must be handled by the empty function; it is not an error here.
        /// </summary>
        public static T Match<T>(
            this ISelectSourceNode node,
            Func<ListSelectSourceNode, T> listSelectSource,
            Func<TableSelectSourceNode, T> tableSelectSource,
            Func<FunctionSelectSourceNode, T> functionSelectSource,
            Func<JoinSelectSourceNode, T> joinSelectSource,
            Func<ApplySelectSourceNode, T> applySelectSource,
            Func<PivotSelectSourceNode, T> pivotSelectSource,
            Func<SubQuerySelectSourceNode, T> subQuerySelectSource,
            Func<EmptyNode, T> empty) => node switch
        {
            ListSelectSourceNode n => listSelectSource(n),
            TableSelectSourceNode n => tableSelectSource(n),
            FunctionSelectSourceNode n => functionSelectSource(n),
            JoinSelectSourceNode n => joinSelectSource(n),
            ApplySelectSourceNode n => applySelectSource(n),
            PivotSelectSourceNode n => pivotSelectSource(n),
            SubQuerySelectSourceNode n => subQuerySelectSource(n),
            EmptyNode n => empty(n),
            _ => throw new ArgumentOutOfRangeException(nameof(node), node.GetType().Name, null)
        };

        /// <summary>
        /// Eight method groups, one per Match parameter; each binds to the Visit overload for its
        /// Func type, so a visitor lacking any overload fails to compile.
        /// </summary>
        public static T Accept<T>(this ISelectSourceNode node, ISelectSourceNodeVisitor<T> visitor) =>
            node.Match(visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit);
    }

    /// <summary>
    /// Dispatch over the kinds of select target; an assignment target is a kind of expression target.
    /// </summary>
    public static class SelectTargetNodeExtensions
    {
        /// <summary>
        /// No arm separates assignment targets, so code that must tell one from a plain expression
        /// target has to test for it inside expressionSelect.
        /// </summary>
        public static T Match<T>(
            this ISelectTargetNode node,
            Func<ExpressionSelectTargetNode, T> expressionSelect,
            Func<ColumnSelectTargetNode, T> columnSelect,
            Func<AllSelectTargetNode, T> allSelect,
            Func<TableSelectTargetNode, T> tableSelect) => node switch
        {
            ExpressionSelectTargetNode n => expressionSelect(n),
            ColumnSelectTargetNode n => columnSelect(n),
            AllSelectTargetNode n => allSelect(n),
            TableSelectTargetNode n => tableSelect(n),
            _ => throw new ArgumentOutOfRangeException(nameof(node), node.GetType().Name, null)
        };

        public static T Accept<T>(this ISelectTargetNode node, ISelectTargetNodeVisitor<T> visitor) =>
            node.Match(visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit);
    }

    /// <summary>
    /// Dispatch over the kinds of table node; an unparsed pipeline token is a kind of pipeline table.
    /// </summary>
    public static class TableNodeExtensions
    {
        /// <summary>
        /// An unparsed pipeline token goes to pipelineTable, so that function must cope with both
        /// parsed and unparsed pipeline tables.
        /// </summary>
        public static T Match<T>(
            this ITableNode node,
            Func<IdentifierNode, T> identifier,
            Func<QualifiedTableNameNode, T> qualifiedTableName,
            Func<InTableNode, T> inTable,
            Func<PipelineTableNode, T> pipelineTable) => node switch
        {
            IdentifierNode n => identifier(n),
            QualifiedTableNameNode n => qualifiedTableName(n),
            InTableNode n => inTable(n),
            PipelineTableNode n => pipelineTable(n),
            _ => throw new ArgumentOutOfRangeException(nameof(node), node.GetType().Name, null)
        };

        public static T Accept<T>(this ITableNode node, ITableNodeVisitor<T> visitor) =>
            node.Match(visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit);
    }
}
