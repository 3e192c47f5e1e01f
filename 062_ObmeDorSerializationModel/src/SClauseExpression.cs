using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Operand of a filter or relationship clause: a column, a literal or a parameter.
	/// </summary>
	public abstract class SClauseExpression
	{
	}

	public class SLiteralColumnClauseExpression : SClauseExpression
	{
		public string Value { get; set; }
	}

	/// <summary>
	/// Operand of a loader clause that names a source column.
	/// </summary>
	public class SColumnSourceClauseExpression : SSourceClauseExpression
	{
		public string ColumnName { get; set; }
	}

	public static class SClauseExpressionExtensions
	{
		/// <summary>
		/// Returns the result of the handler that matches the expression's runtime type. Null, or
		/// an unlisted subclass, throws ArgumentOutOfRangeException.
		/// </summary>
		[Pure]
		public static T Match<T>(this SClauseExpression expression,
			[InstantHandle] Func<SColumnClauseExpression, T> column,
			[InstantHandle] Func<SLiteralColumnClauseExpression, T> literal,
			[InstantHandle] Func<SParameterClauseExpression, T> parameter)
		{
			switch (expression)
			{
				case SColumnClauseExpression columnExpression:
					return column(columnExpression);
				case SLiteralColumnClauseExpression literalExpression:
					return literal(literalExpression);
				case SParameterClauseExpression parameterExpression:
					return parameter(parameterExpression);
				default:
					throw new ArgumentOutOfRangeException(nameof(expression));
			}
		}
	}
}
