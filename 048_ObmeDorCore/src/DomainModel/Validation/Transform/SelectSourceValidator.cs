/*
 * Walks a parsed SQL query tree and gathers validation messages for the column and table
 * references in each clause. ValidateSelectSource dispatches on the kind of node. The Validate
 * overloads recurse into unions, selects, joins, applies, pivots, subqueries and source lists, and
 * each builds ExpressionValidators over the columns that its scope makes available.
 * _definedColumns carries the columns of an enclosing scope, which WHERE, ON and function
 * arguments can also see. Messages from all branches are concatenated in tree order, and plain
 * table sources and empty nodes add none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

public class SelectSourceValidator
{
	private readonly SelectSourceColumnsProvider _selectColumnsProvider;

	/// <summary>
	/// Columns from an outer scope that are visible in addition to a node's own sources. The public
	/// constructor leaves this empty, and the APPLY overload fills it with the left side's columns.
	/// </summary>
	private readonly IQueryColumns _definedColumns;

	private readonly ITableNameProvider _tableNameProvider;

	private readonly ITableColumnsProvider _tableColumnsProvider;

	public SelectSourceValidator(ITableNameProvider tableNameProvider, ITableColumnsProvider tableColumnsProvider)
		: this(new QueryColumns(Array.Empty<IQueryColumn>()), tableNameProvider, tableColumnsProvider)
	{
	}

	internal SelectSourceValidator(IQueryColumns definedColumns, ITableNameProvider tableNameProvider, ITableColumnsProvider tableColumnsProvider)
	{
		_definedColumns = definedColumns;
		_tableNameProvider = tableNameProvider;
		_tableColumnsProvider = tableColumnsProvider;
		// A single column resolver is shared by every node that this instance visits.
		_selectColumnsProvider = new SelectSourceColumnsProvider(_tableNameProvider, _tableColumnsProvider);
	}

	public IReadOnlyList<IValidationMessage> ValidateSelectSource(IQueryNode queryNode)
	{
		return QueryNodeExtensions.Match(queryNode, (UnionNode union) => Validate(union), (SelectNode select) => Validate(select));
	}

	public IReadOnlyList<IValidationMessage> ValidateSelectSource(ISelectSourceNode selectSourceNode)
	{
		return SelectSourceNodeExtensions.Match(selectSourceNode, (ListSelectSourceNode listSelectSource) => Validate(listSelectSource), (TableSelectSourceNode tableSelectSource) => Validate(tableSelectSource), (FunctionSelectSourceNode functionSelectSource) => Validate(functionSelectSource), (JoinSelectSourceNode joinSelectSource) => Validate(joinSelectSource), (ApplySelectSourceNode applySelectSource) => Validate(applySelectSource), (PivotSelectSourceNode pivotSelectSource) => Validate(pivotSelectSource), (SubQuerySelectSourceNode subquerySelectSource) => Validate(subquerySelectSource), (EmptyNode empty) => Validate(empty));
	}

	private IReadOnlyList<IValidationMessage> Validate(UnionNode unionNode)
	{
		// Both branches of a union are checked independently, left messages first.
		return ValidateSelectSource(unionNode.Left).Concat(ValidateSelectSource(unionNode.Right)).ToList();
	}

	private IReadOnlyList<IValidationMessage> Validate(SelectNode selectNode)
	{
		// The source's columns feed the checks for the select list, GROUP BY and ORDER BY, while
		// WHERE also sees the outer-scope columns.
		IQueryColumns availableColumns = _selectColumnsProvider.GetSelectColumns(selectNode.Source);
		ExpressionValidator expressionValidator = new ExpressionValidator(availableColumns, _tableNameProvider, _tableColumnsProvider);
		SelectTargetValidator selectTargetValidator = new SelectTargetValidator(availableColumns, expressionValidator, _tableNameProvider);
		ExpressionValidator whereExpressionValidator = new ExpressionValidator(new AggregateQueryColumns(availableColumns, _definedColumns), _tableNameProvider, _tableColumnsProvider);
		ExpressionValidator groupByExpressionValidator = new ExpressionValidator(availableColumns, _tableNameProvider, _tableColumnsProvider);
		// Messages come in this order: targets, WHERE, GROUP BY, ORDER BY, then the FROM source
		// itself. Aggregates are rejected in WHERE and GROUP BY but allowed in the select list and
		// ORDER BY.
		return selectNode.Targets.SelectMany((ISelectTargetNode c) => selectTargetValidator.Validate(c)).Concat(whereExpressionValidator.ValidateExpressionNoAggregates(selectNode.WhereExpression, ValidationCodeText.Sql_Error_AggregateInCondition.FormatWith(new object[1] { "WHERE" }))).Concat(groupByExpressionValidator.ValidateExpressionNoAggregates(selectNode.GroupExpression, ValidationCodeText.Sql_Error_AggregateInGroup))
			.Concat(expressionValidator.ValidateExpression(selectNode.OrderExpression))
			.Concat(ValidateSelectSource(selectNode.Source))
			.ToList();
	}

	public IReadOnlyList<IValidationMessage> Validate(ListSelectSourceNode listSelectSourceNode)
	{
		return listSelectSourceNode.SelectSources.SelectMany((ISelectSourceNode t) => (ValidateSelectSource(t))).ToList();
	}

	public IReadOnlyList<IValidationMessage> Validate(FunctionSelectSourceNode functionSelectSourceNode)
	{
		// A table-valued function in FROM is resolved only against outer-scope columns and not
		// against sibling sources, so at top level nothing is available to it.
		ExpressionValidator expressionValidator = new ExpressionValidator(_definedColumns, _tableNameProvider, _tableColumnsProvider);
		return expressionValidator.ValidateExpression(functionSelectSourceNode.Function);
	}

	public IReadOnlyList<IValidationMessage> Validate(JoinSelectSourceNode joinSelectSourceNode)
	{
		// The ON condition resolves against the columns of both join sides plus any outer-scope
		// columns, and it may not contain aggregates.
		IQueryColumns joinContextColumns = _selectColumnsProvider.GetSelectColumns(joinSelectSourceNode);
		ExpressionValidator expressionValidator = new ExpressionValidator(new AggregateQueryColumns(joinContextColumns, _definedColumns), _tableNameProvider, _tableColumnsProvider);
		return ValidateSelectSource(joinSelectSourceNode.Left).Concat(ValidateSelectSource(joinSelectSourceNode.Right)).Concat(expressionValidator.ValidateExpressionNoAggregates(joinSelectSourceNode.Condition, ValidationCodeText.Sql_Error_AggregateInCondition.FormatWith(new object[1] { "ON" })))
			.ToList();
	}

	public IReadOnlyList<IValidationMessage> Validate(ApplySelectSourceNode applySelectSourceNode)
	{
		// The right side is checked by a new validator whose outer scope holds only the left
		// side's columns, not this instance's _definedColumns, so CROSS APPLY f(t.x) can refer to
		// t from the left.
		IQueryColumns selectColumns = _selectColumnsProvider.GetSelectColumns(applySelectSourceNode.Left);
		SelectSourceValidator selectSourceValidator = new SelectSourceValidator(selectColumns, _tableNameProvider, _tableColumnsProvider);
		return ValidateSelectSource(applySelectSourceNode.Left).Concat(selectSourceValidator.ValidateSelectSource(applySelectSourceNode.Right)).ToList();
	}

	public IReadOnlyList<IValidationMessage> Validate(PivotSelectSourceNode pivotSelectSourceNode)
	{
		// The pivoted and aggregated columns resolve against the pivot source's own columns.
		ExpressionValidator expressionValidator = new ExpressionValidator(_selectColumnsProvider.GetSelectColumns(pivotSelectSourceNode.Source), _tableNameProvider, _tableColumnsProvider);
		return ValidateSelectSource(pivotSelectSourceNode.Source).Concat(expressionValidator.ValidateExpression(pivotSelectSourceNode.PivotedColumn)).Concat(expressionValidator.ValidateExpression(pivotSelectSourceNode.AggregatedColumn))
			.ToList();
	}

	public IReadOnlyList<IValidationMessage> Validate(TableSelectSourceNode tableSelectSourceNode)
	{
		// A bare table source adds no messages, and its existence is not checked here.
		return Array.Empty<IValidationMessage>();
	}

	public IReadOnlyList<IValidationMessage> Validate(SubQuerySelectSourceNode subQuerySelectSourceNode)
	{
		return ValidateSelectSource(subQuerySelectSourceNode.InnerQuery);
	}

	public IReadOnlyList<IValidationMessage> Validate(EmptyNode emptyNode)
	{
		return Array.Empty<IValidationMessage>();
	}
}
