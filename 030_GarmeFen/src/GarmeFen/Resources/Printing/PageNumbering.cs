/*
 * Page-number position, with localized text; None is zero and the default.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Printing
{
    [LocalizableEnum(typeof(PrintSettingsText))]
    public enum PageNumbering
    {
        None,
        Left,
        Centre,
        Right
    }
}
