/*
 * Control kinds for an enum setting: combo box or radio button.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public enum EnumSettingControl
    {
        ComboBox,
        RadioButton
    }
}
