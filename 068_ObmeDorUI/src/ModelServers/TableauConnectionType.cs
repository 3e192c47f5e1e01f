/*
 * The Tableau connection options the model server offers, with display text localized through
 * ModelServerText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.ModelServers
{
    [LocalizableEnum(typeof(ModelServerText))]
    [TypeScriptEnum("ObmeDor.UI.ModelServer")]
    public enum TableauConnectionType
    {
        /// <summary>
        /// None comes first, so it is the enum's default value.
        /// </summary>
        None,
        TableauConnection
    }
}
