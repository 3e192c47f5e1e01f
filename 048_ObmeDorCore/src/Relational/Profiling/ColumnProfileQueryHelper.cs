/*
 * Builds the column expression used by profiling aggregates. For string columns, empty strings are
 * rewritten to NULL so that counts skip them; other types get the plain column reference.
 */
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Text;


namespace ObmeDor.Core.Relational.Profiling;


public static class ColumnProfileQueryHelper
{
 	public static IExpression CreateEmptyAsNullColumnExpression(IColumn column, QTable table)
	{
		// For a string column holding 'a', '' and NULL, the resulting expression yields 'a', NULL
		// and NULL.
		if(column.DataType is StringDataType)
			return CreateEmptyStringAsNullExpression(new QColumn(column.Name.Database) { Table = table });

		return new QColumn(column.Name.Database) { Table = table };
	}

	private static IExpression CreateEmptyStringAsNullExpression(QColumn targetColumn)
	{
		var caseExpression = new QCase();
		// This builds CASE WHEN col = '' THEN NULL ELSE col END. The ELSE branch passes NULL and
		// non-empty values through unchanged.
		caseExpression.AddWhenThenClause(new QTwoExpressionConstraint(targetColumn, ConstraintOperator.Equals, QLiteral.EmptyString), QLiteral.Null);
		caseExpression.ElseExpression = targetColumn;

		return caseExpression;
	}
}
