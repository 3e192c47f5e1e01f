/*
 * Collation sort choice: Binary is 0, Dictionary is 1.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    [JavaScriptEnum("ObmeDor")]
    public enum CollationSortMethod
    {
        Binary,
        Dictionary
    }
}
