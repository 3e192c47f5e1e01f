/*
 * Turns the two timestamp comparison choices, greater-than and greater-than-or-equal, into the
 * matching operators of two different operator enums.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
	public static class TimestampComparisonOperatorExtensions
	{
		/// <summary>
		/// Gives the SqlGraph constraint operator for a comparison. Any value other than the two
		/// handled cases throws ArgumentOutOfRangeException.
		/// </summary>
		public static ConstraintOperator GetSqlConstraintOperator(
			this TimestampComparisonOperator comparisonOperator)
		{
			switch (comparisonOperator)
			{
				case TimestampComparisonOperator.GreaterThanOrEqualTo:
					return ConstraintOperator.GreaterThanOrEqual;

				case TimestampComparisonOperator.GreaterThan:
					return ConstraintOperator.GreaterThan;

				default:
					throw new ArgumentOutOfRangeException(nameof(comparisonOperator));
			}
		}

		/// <summary>
		/// Follows the same mapping as GetSqlConstraintOperator but returns an OperatorType, and it
		/// throws in the same way for any other value.
		/// </summary>
		public static OperatorType GetOperatorType(
			this TimestampComparisonOperator comparisonOperator)
		{
			switch (comparisonOperator)
			{
				case TimestampComparisonOperator.GreaterThanOrEqualTo:
					return OperatorType.GreaterThanOrEqual;
				
				case TimestampComparisonOperator.GreaterThan:
					return OperatorType.GreaterThan;

				default:
					throw new ArgumentOutOfRangeException(nameof(comparisonOperator));
			}
		}
	}
}
