/*
 * Dispatches a default clause to one of three caller-supplied functions by its runtime type and
 * returns that function's result. A null clause, or any other implementation of the interface,
 * reaches the discard arm and throws ArgumentOutOfRangeException.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.DataSource.Filter;

public static class DefaultClauseExtensions
{
    [Pure]
    public static T Match<T>(this IDefaultClause clause,
                             [InstantHandle] Func<HasValueDefaultClause, T> hasValue,
                             [InstantHandle] Func<EqualDefaultClause, T> equal,
                             [InstantHandle] Func<InDefaultClause, T> @in)
        => clause switch
           {
               HasValueDefaultClause hasValueClause => hasValue(hasValueClause),
               EqualDefaultClause equalClause       => equal(equalClause),
               InDefaultClause inClause             => @in(inClause),
               _                                    => throw new ArgumentOutOfRangeException(nameof(clause))
           };
}
