/*
 * View-level data types, numbered 0 to 7, with localized text. The name matches
 * ObmeDor.Core.Relational.DataType, so any file that imports both namespaces must qualify one of
 * them.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Shared
{
    [JavaScriptEnum(nameof(ObmeDor) + "." + nameof(UI))]
    [LocalizableEnum(typeof(DataTypeText))]
    public enum DataType
    {
        Binary = 0,
        Boolean = 1,
        Date = 2,
        DateTime = 3,
        Integer = 4,
        Numeric = 5,
        String = 6,
        Picklist = 7,
    }
}
