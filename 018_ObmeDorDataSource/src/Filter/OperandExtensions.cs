/*
 * Dispatches a filter operand by its runtime type to a column handler or a literal handler and
 * returns that handler's result.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.DataSource.Filter
{
    public static class OperandExtensions
    {
        public static T Match<T>(
            this IOperand operand,
            [InstantHandle] Func<ColumnOperand, T> column,
            [InstantHandle] Func<LiteralOperand, T> literal
        )
        {
            switch (operand)
            {
                case ColumnOperand columnOperand:
                    return column(columnOperand);

                case LiteralOperand literalOperand:
                    return literal(literalOperand);

                // A null operand, or any IOperand of another type, throws
                // ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(operand));
            }
        }
    }
}
