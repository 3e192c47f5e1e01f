using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [TypeScriptEnum("ObmeDor.UI.DataSourceMetadata")]
    public enum EnumSettingControl
    {
        /// <summary>
        /// Causes an enum to show up as a combo box.
        /// </summary>
        ComboBox,
        /// <summary>
        /// Causes the enum to show up as radio buttons.
        /// </summary>
        RadioButton
    }
}
