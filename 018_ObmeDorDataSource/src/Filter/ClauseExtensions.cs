/*
 * Dispatches a filter clause to one of five caller-supplied functions, chosen by the clause's
 * runtime type, and returns that function's result. Callers can then handle every clause kind in
 * one expression instead of writing their own type checks.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.DataSource.Filter;

public static class ClauseExtensions
{
    /// <summary>
    /// Arms are tested from top to bottom, and the first type match wins. A null clause, or any
    /// IClause type without an arm, reaches the discard and throws ArgumentOutOfRangeException, so
    /// a new clause kind needs both a parameter and an arm here.
    /// </summary>
    [Pure]
    public static T Match<T>(this IClause clause,
                             [InstantHandle] Func<ComparisonClause, T> comparison,
                             [InstantHandle] Func<InClause, T> @in,
                             [InstantHandle] Func<IsNullClause, T> isNull,
                             [InstantHandle] Func<SubstringClause, T> substring,
                             [InstantHandle] Func<UnaryStringClause, T> unaryString)
        => clause switch
           {
               ComparisonClause comparisonClause                          => comparison(comparisonClause),
               InClause inClause                                          => @in(inClause),
               IsNullClause isNullClause                                  => isNull(isNullClause),
               SubstringClause substringClause                            => substring(substringClause),
               UnaryStringClause unaryStringClause                        => unaryString(unaryStringClause),
               _                                                          => throw new ArgumentOutOfRangeException(nameof(clause))
           };
}
