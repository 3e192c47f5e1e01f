/*
 * Whether lookup info refers to a Column or a Relationship.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    [JavaScriptEnum("ObmeDor")]
    public enum LookupInfoModelType
    {
        Column,
        Relationship
    }
}
