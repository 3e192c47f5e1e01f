/*
 * A UI setting whose values come from an attached settings options view model.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IOptionedDataSourceUISettingMetadataViewModel : IDataSourceUISettingMetadataViewModel
    {
        ISettingsOptionsViewModel Options { get; }
    }
}
