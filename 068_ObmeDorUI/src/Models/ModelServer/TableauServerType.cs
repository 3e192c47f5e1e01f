/*
 * The Tableau server type options, with display text localized through TableauServerText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.ModelServer
{
    [LocalizableEnum(typeof(TableauServerText))]
    [TypeScriptEnum("ObmeDor.UI.ModelServer")]
    public enum TableauServerType
    {
        /// <summary>
        /// None comes first, so it is the enum's default value.
        /// </summary>
        None,
        TableauServer
    }
}
