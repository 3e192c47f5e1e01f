/*
 * Dispatches a sort method to the delegate for its concrete type and returns that delegate's
 * result.
 */
using System;

using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel
{
    public static class SSortMethodExtensions
    {
        [Pure]
        public static T Match<T>(this SSortMethod sortMethod,
            [InstantHandle] Func<SBinarySort, T> binary, [InstantHandle] Func<SDictionarySort, T> dictionary)
        {
            // A null sort method, or any subclass other than these two, reaches the discard arm
            // and throws ArgumentOutOfRangeException.
            return sortMethod switch
            {
                SBinarySort binarySort => binary.Invoke(binarySort),
                SDictionarySort dictionarySort => dictionary.Invoke(dictionarySort),
                _ => throw new ArgumentOutOfRangeException(nameof(sortMethod))
            };
        }
    }
}
