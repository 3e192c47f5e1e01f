using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [TypeScriptEnum("ObmeDor.UI.DataSourceMetadata")]
    public enum StringSettingControl
    {
        /// <summary>
        /// Causes a string to show up as a single line textbox.
        /// </summary>
        SingleLine,
        /// <summary>
        /// Causes a string to show up as a multiline textarea.
        /// </summary>
        MultiLine
    }
}
