using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

/// <summary>
/// Checks one item of a SELECT list against the columns that its FROM clause provides. Expression
/// targets and column targets go to the supplied IExpressionValidator, and a plain * adds nothing.
/// A table.* target is checked by resolving its table name and looking for that name among the
/// available tables.
/// </summary>
public class SelectTargetValidator
{
	private readonly IQueryColumns _fromColumns;

	private readonly IExpressionValidator _expressionValidator;

	private readonly ITableNameProvider _tableNameProvider;

	public SelectTargetValidator(IQueryColumns fromColumns, IExpressionValidator expressionValidator, ITableNameProvider tableNameProvider)
	{
		_fromColumns = fromColumns;
		_expressionValidator = expressionValidator;
		_tableNameProvider = tableNameProvider;
	}

	public IReadOnlyList<IValidationMessage> Validate(ISelectTargetNode selectTargetNode)
	{
		return SelectTargetNodeExtensions.Match(selectTargetNode, (ExpressionSelectTargetNode expressionSelect) => Validate(expressionSelect), (ColumnSelectTargetNode columnSelect) => Validate(columnSelect), (AllSelectTargetNode allSelect) => Array.Empty<IValidationMessage>(), (TableSelectTargetNode tableSelect) => Validate(tableSelect));
	}

	private IReadOnlyList<IValidationMessage> Validate(ExpressionSelectTargetNode expressionSelectTargetNode)
	{
		return _expressionValidator.ValidateExpression(expressionSelectTargetNode.Expression);
	}

	private IReadOnlyList<IValidationMessage> Validate(ColumnSelectTargetNode columnSelectTargetNode)
	{
		return _expressionValidator.ValidateExpression(columnSelectTargetNode.ColumnName);
	}

	private IReadOnlyList<IValidationMessage> Validate(TableSelectTargetNode tableSelectTargetNode)
	{
		// When the source columns match any column, every table name is accepted.
		if (_fromColumns.MatchAnyColumn)
		{
			return Array.Empty<IValidationMessage>();
		}
		string resolvedTableName = _tableNameProvider.GetTableName(tableSelectTargetNode.Table);
		// The table passes if it appears, ignoring case, among the tables whose columns are all
		// allowed or as the table of some known column. For example, with known columns
		// [Orders.Id], orders.* passes and Customers.* fails.
		if (!_fromColumns.TablesWithAnyColumns.None((string t) => t.EqualsIgnoreCase(resolvedTableName)) || !_fromColumns.Columns.None((IQueryColumn c) => c.TableName.EqualsIgnoreCase(resolvedTableName)))
		{
			return Array.Empty<IValidationMessage>();
		}
		// Returns one message that names the resolved table, placed at the target's location.
		return new IValidationMessage[1]
		{
			new ValidationMessage(ValidationCodeText.Sql_Error_TableDoesntExist.FormatWith(new object[1] { resolvedTableName }), ((SyntaxTreeNode)tableSelectTargetNode).Location)
		};
	}
}
