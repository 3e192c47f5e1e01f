/*
 * Wraps Dictionary.TryGetValue so a lookup returns an F# option instead of using an out parameter.
 */
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Extensions
{
    internal static class Dictionary
    {
        internal static FSharpOption<TValue> tryGet<TKey, TValue>(TKey key, System.Collections.Generic.Dictionary<TKey, TValue> dictionary)
        {
            TValue result;
            if (dictionary.TryGetValue(key, out result))
            {
                return FSharpOption<TValue>.Some(result);
            }

            // A missing key gives null, which F# reads as None; a null key makes TryGetValue throw
            // instead.
            return null;
        }
    }
}
