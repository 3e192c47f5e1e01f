/*
 * Supplies merge functions whose shape fits the remappers' mergeValues parameter, which takes the
 * existing value first and the incoming one second. KeepExisting discards the incoming value, and
 * MergeLists appends the new list after the old one, keeping duplicates.
 */
using System.Linq;
using Pelvazo.Collections;
using System.Collections.Generic;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    internal static class ElementReplacer
    {
        public static T KeepExisting<T>(T oldValue, T newValue)
        {
            return oldValue;
        }

        public static SerializableDictionary<StyleProperty, string> MergeStyleDictionaries(SerializableDictionary<StyleProperty, string> oldStyles, SerializableDictionary<StyleProperty, string> newStyles)
        {
            SerializableDictionary<StyleProperty, string> mergedStyles = new SerializableDictionary<StyleProperty, string>();

            // The old styles are written last, so they win on any property both define. For
            // example, new {Color:red, Font:x} and old {Color:blue} give {Color:blue, Font:x}.
            newStyles.ForEach(kv => mergedStyles[kv.Key] = kv.Value);
            oldStyles.ForEach(kv => mergedStyles[kv.Key] = kv.Value);

            return mergedStyles;
        }

        public static List<T> MergeLists<T>(List<T> oldList, List<T> newList)
        {
            return oldList.Concat(newList).ToList();
        }
    }
}
