/*
 * Supported paper sizes, with localized text; A3 is zero and thus the default.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Printing
{
    [LocalizableEnum(typeof(PrintSettingsText))]
    public enum PrintPageSize
    {
        A3,
        A4,
        A5,
        Legal,
        Letter
    }
}
