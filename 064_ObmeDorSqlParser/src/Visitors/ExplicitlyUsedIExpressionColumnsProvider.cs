/*
 * Collects the column references an expression tree uses. GetExplicitlyUsedColumns dispatches on
 * the node kind through Match: simple and qualified column names go to the column-name provider,
 * list and function nodes recurse into each child expression, and a sub-select is handed to the
 * source-columns provider. Results are concatenated in child order, and no duplicates are removed
 * at this level.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;

namespace ObmeDor.SqlParser.Visitors
{
	public class ExplicitlyUsedIExpressionColumnsProvider
	{
		/// <summary>
		/// Both collaborators come from the caller and are kept for the instance's lifetime;
		/// neither is checked for null.
		/// </summary>
		public ExplicitlyUsedIExpressionColumnsProvider(
			ColumnNameNodeExplicitlyUsedColumnProvider columnNameNodeExplicitlyUsedColumnProvider,
			ExplicitlyUsedSourceColumnsProvider explicitlyUsedSourceColumnsProvider)
		{
			_columnNameNodeExplicitlyUsedColumnProvider = columnNameNodeExplicitlyUsedColumnProvider;
			_explicitlyUsedSourceColumnsProvider = explicitlyUsedSourceColumnsProvider;
		}

		/// <summary>
		/// Each method group binds by its parameter type, so every argument position must match the
		/// node kind Match expects there; the last case yields an empty array.
		/// </summary>
		public IReadOnlyList<ExplicitlyUsedColumn> GetExplicitlyUsedColumns(IExpressionNode expressionNode) =>
			expressionNode.Match(ExplicitlyUsedColumns,
				ExplicitlyUsedColumns,
				ExplicitlyUsedColumns,
				ExplicitlyUsedColumns,
				ExplicitlyUsedColumns,
				ExplicitlyUsedColumns,
				ExplicitlyUsedColumns,
				ExplicitlyUsedColumns,
				(empty) => System.Array.Empty<ExplicitlyUsedColumn>());

		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(SimpleColumnNameNode columnNameNode) =>
			_columnNameNodeExplicitlyUsedColumnProvider.GetExplicitlyUsedColumn(columnNameNode).ToEnumerableOrEmpty();

		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(QualifiedColumnNameNode columnNameNode) =>
			_columnNameNodeExplicitlyUsedColumnProvider.GetExplicitlyUsedColumn(columnNameNode).ToEnumerableOrEmpty();

		/// <summary>
		/// Recursion goes back through GetExplicitlyUsedColumns, so nesting is flattened
		/// depth-first: a list (a, f(b, c)) yields a, b, c in that order, and an empty list yields
		/// an empty result.
		/// </summary>
		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(ExpressionListNode expressionListNode) => expressionListNode.Expressions
			.SelectMany(GetExplicitlyUsedColumns)
			.ToList();

		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(AggregateFunctionNode aggregateFunctionNode) =>
			aggregateFunctionNode.Expressions
				.SelectMany(GetExplicitlyUsedColumns)
				.ToList();

		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(RankingFunctionNode rankingFunctionNode) =>
			rankingFunctionNode.Expressions
				.SelectMany(GetExplicitlyUsedColumns)
				.ToList();

		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(NonDeterministicFunctionNode nonDeterministicFunctionNode) =>
			nonDeterministicFunctionNode.Expressions
				.SelectMany(GetExplicitlyUsedColumns)
				.ToList();

		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(CountNode countNode) =>
			countNode.Expressions
				.SelectMany(GetExplicitlyUsedColumns)
				.ToList();

		/// <summary>
		/// Only the sub-select's Select is passed on; the result is returned as the provider built
		/// it.
		/// </summary>
		private IReadOnlyList<ExplicitlyUsedColumn> ExplicitlyUsedColumns(SubSelectNode subSelectNode) =>
			_explicitlyUsedSourceColumnsProvider.GetExplicitlyUsedColumns(subSelectNode.Select);

		private readonly ColumnNameNodeExplicitlyUsedColumnProvider _columnNameNodeExplicitlyUsedColumnProvider;
		private readonly ExplicitlyUsedSourceColumnsProvider _explicitlyUsedSourceColumnsProvider;
	}
}
