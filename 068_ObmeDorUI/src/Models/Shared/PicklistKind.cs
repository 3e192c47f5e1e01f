/*
 * Names two picklist value kinds, string and integer, marked with JavaScriptEnum.
 */
using Pelvazo.Attributes;
using System;

namespace ObmeDor.UI.Models.Shared
{
    [JavaScriptEnum("ObmeDor.UI")]
    public enum PicklistKind
    {
        String,
        Integer
    }
}
