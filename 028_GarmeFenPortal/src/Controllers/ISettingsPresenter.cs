/*
 * Declares a contract for listing settings as view models and applying a change request, typed by
 * a settings store and a visible-setting type bound to that store.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections.Trees;
using Pelvazo.Reflection;
using Pelvazo.Security;

namespace GarmeFen.Portal.Controllers;

public interface ISettingsPresenter<TStore, TVisibleSetting>
    where TStore : ISettingsStore
    where TVisibleSetting : IVisibleSetting<TStore>
{
    IEnumerable<SettingViewModel> GetSettings();
    void SetSettings(ChangeSettingsRequest settings);
}
