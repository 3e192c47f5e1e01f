/*
 * Page orientation, with localized text; Portrait is zero and thus the default.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Printing
{
    [LocalizableEnum(typeof(PrintSettingsText))]
    public enum PrintPageOrientation
    {
        Portrait,
        Landscape
    }
}
