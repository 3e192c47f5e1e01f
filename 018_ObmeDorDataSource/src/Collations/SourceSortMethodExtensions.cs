/*
 * Dispatches a sort method to one of two caller-supplied functions by its runtime type and returns
 * that function's result, so callers handle binary and dictionary sorting without casting.
 */
using System;
using Pelvazo.Attributes;
using static ObmeDor.DataSource.Collations.SourceCollation;

namespace ObmeDor.DataSource.Collations;

public static class SourceSortMethodExtensions
{
    public static T Match<T>(
        this ISourceSortMethod sortMethod,
        [InstantHandle] Func<BinarySort, T> binary,
        [InstantHandle] Func<DictionarySort, T> dictionary)
    {
        switch (sortMethod)
        {
            case BinarySort binarySort:
                return binary(binarySort);

            case DictionarySort dictionarySort:
                return dictionary(dictionarySort);

            // A null sortMethod also lands here, because type patterns never match null.
            default:
                throw new ArgumentOutOfRangeException(nameof(sortMethod));
        }
    }
}
