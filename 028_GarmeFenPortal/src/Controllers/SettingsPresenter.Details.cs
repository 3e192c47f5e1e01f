using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Controllers;

abstract partial class SettingsPresenter<TStore, TVisibleSetting>
where TStore : ISettingsStore
where TVisibleSetting : IVisibleSetting<TStore>
{
    /// <summary>A setting is visible in the cloud unless it is marked hidden there.</summary>
    private static bool SettingIsVisibleInCloud(TVisibleSetting setting) => !setting.HideInCloud;

    /// <summary>The page shows and changes a setting by its key, under its caption, description and category.</summary>
    private static SettingViewModel Describe(SettingViewModel viewModel, TVisibleSetting setting)
    {
        viewModel.Key = setting.Key;
        viewModel.Caption = setting.Caption;
        viewModel.Description = setting.Description;
        viewModel.Category = setting.Category;
        return viewModel;
    }
}
