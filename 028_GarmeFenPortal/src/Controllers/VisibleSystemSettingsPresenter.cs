/*
 * Specializes the settings presenter for system settings and is registered as a single instance
 * exposed through IVisibleSystemSettingsPresenter.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;

namespace GarmeFen.Portal.Controllers;
[SingleInstance(As = [typeof(IVisibleSystemSettingsPresenter)])]
class VisibleSystemSettingsPresenter(IEnumerable<IVisibleSystemSetting> visibleSettings, ISystemSettingsStore settingsStore, ILicensedFeaturesProvider licensedFeaturesProvider, IIsInCloudSetting isInCloudSetting)
    : SettingsPresenter<ISystemSettingsStore, IVisibleSystemSetting>(visibleSettings, settingsStore, licensedFeaturesProvider, isInCloudSetting),
        IVisibleSystemSettingsPresenter;
