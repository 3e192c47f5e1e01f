/*
 * Kinds of a data entry cell's value, including Incompatible and Empty cases.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader
{
    [JavaScriptEnum("ObmeDor.UI")]
    public enum DataEntryCellKind
    {
        String,
        Date,
        Integer,
        Numeric,
        Boolean,
        Incompatible,
        Empty
    }
}
