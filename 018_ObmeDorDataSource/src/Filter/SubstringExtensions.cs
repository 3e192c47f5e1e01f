/*
 * Dispatches a substring to one of two caller-supplied functions, depending on whether it comes
 * from a column or is a literal, and returns that function's result.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.DataSource.Filter;

public static class SubstringExtensions
{
    public static T Match<T>(
        this ISubstring substring,
        [InstantHandle] Func<FromColumnSubstring, T> fromColumn,
        [InstantHandle] Func<LiteralSubstring, T> literal)
    {
        switch (substring)
        {
            case FromColumnSubstring fromColumnSubstring:
                return fromColumn(fromColumnSubstring);
            
            case LiteralSubstring literalSubstring:
                return literal(literalSubstring);
            
            // Null or any other implementation throws.
            default:
                throw new ArgumentOutOfRangeException(nameof(substring));
        }
    }
}
