/*
 * Exposes the initialization options view model for a data source setting.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IHasInitializeSettingOptions
    {
        DataSourceSettingInitializationOptionsViewModel InitializationOptions { get; }
    }
}
