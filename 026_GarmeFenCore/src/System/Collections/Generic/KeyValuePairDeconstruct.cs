// Compiler support for net48: `foreach (var (key, value) in dictionary)` needs KeyValuePair's Deconstruct, which
// the .NET Framework lacks. Internal to this part.
namespace System.Collections.Generic
{
    internal static class KeyValuePairDeconstruct
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
