/*
 * Two load types, AddAndUpdate and Add, carrying localization and JavaScript enum attributes.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.IncrementalLoad
{
    [LocalizableEnum(typeof(IncrementalLoadTypeText))]
    [JavaScriptEnum("ObmeDor.UI.IncrementalLoad")]
    public enum IncrementalLoadType
    {
        AddAndUpdate,
        Add
    }
}
