/*
 * Lists and updates settings from one store for a settings page. GetSettings removes duplicate
 * keys, keeps the settings the user has rights to and that pass the cloud-visibility rule, and
 * turns each one into a view model through a visitor. SetSettings builds a lookup of the same
 * deduplicated, rights-filtered settings. Inside a single ChangeSettings call on the store, it
 * applies either the typed mutations in Settings or, when those are absent, the raw string
 * Changes. In both paths a blank or null value clears the setting instead of writing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Licensing;
using GarmeFen.Portal.Helpers;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.Enums;

namespace GarmeFen.Portal.Controllers;
abstract partial class SettingsPresenter<TStore, TVisibleSetting>
where TStore : ISettingsStore
where TVisibleSetting : IVisibleSetting<TStore>
{
    private readonly IEnumerable<TVisibleSetting> _visibleSettings;
    private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
    private readonly IIsInCloudSetting _isInCloudSetting;
    private readonly TStore _settingsStore;

    protected SettingsPresenter(IEnumerable<TVisibleSetting> visibleSettings, TStore settingsStore, ILicensedFeaturesProvider licensedFeaturesProvider, IIsInCloudSetting isInCloudSetting)
    {
        _visibleSettings = visibleSettings;
        _licensedFeaturesProvider = licensedFeaturesProvider;
        _isInCloudSetting = isInCloudSetting;
        _settingsStore = settingsStore;
    }

    /// <summary>
    /// Rights are checked before cloud visibility. Describe completes each view model the visitor
    /// returns.
    /// </summary>
    public IEnumerable<SettingViewModel> GetSettings() =>
        DistinctSettings
            .Where(HasRequiredRights)
            .Where(IsVisibleInCloud)
            .Select(setting => Describe(setting.Accept(new SettingViewModelFactory()), setting));

    /// <summary>
    /// A setting passes when the HideThreadSettingsInCloud switch is off, when the setting itself
    /// is visible in the cloud, or when running on premises.
    /// </summary>
    private bool IsVisibleInCloud(TVisibleSetting setting) =>
        ShowingHiddenThreadSettings || SettingIsVisibleInCloud(setting) || IsOnPrem;

    private static bool ShowingHiddenThreadSettings => !PortalSwitch.HideThreadSettingsInCloud.Enabled;

    private bool IsOnPrem => !_isInCloudSetting.Value;

    [HttpPost]
    public void SetSettings(ChangeSettingsRequest settings)
    {
        // Keys are unique after DistinctSettings, so ToDictionary does not throw on duplicates. A
        // key that is unknown or filtered out by rights makes the indexer lookups below throw.
        var settingByKey = DistinctSettings
            .Where(HasRequiredRights)
            .ToDictionary(setting => setting.Key);
        _settingsStore.ChangeSettings(writer =>
        {
            // A null Settings list selects the raw-string path, and a null Changes dictionary
            // there is treated as empty.
            if (settings.Settings == null)
            {
                // The client's changes come as strings by key (ChangeSettingsRequest.Changes): each setting parses its own.
                foreach (var change in settings.Changes ?? new Dictionary<string, string>())
                {
                    var changed = settingByKey[change.Key];
                    // Secure strings go through MutateSecureString even on this path, so their
                    // value is unmasked before the blank check.
                    if (changed is SecureStringSetting<TStore> secure)
                        MutateSecureString(new SettingsMutation.SecureString { Key = change.Key, Value = change.Value }, secure);
                    else if (string.IsNullOrWhiteSpace(change.Value))
                        writer.Clear(changed);
                    else
                        changed.WriteTo(writer, change.Value);
                }
                return;
            }

            foreach (var setting in settings.Settings)
            {
                // Dispatch is on the stored setting's kind. The mutation is then cast to the
                // matching mutation type, and a mismatched mutation makes the cast throw.
                switch (settingByKey[setting.Key])
                {
                    case StringSetting<TStore> stringSetting:
                    {
                        MutateString((SettingsMutation.String)setting, stringSetting);
                        break;
                    }

                    case SecureStringSetting<TStore> secureStringSetting:
                    {
                        MutateSecureString((SettingsMutation.SecureString)setting, secureStringSetting);
                        break;
                    }

                    case IntegerSetting<TStore> integerSetting:
                    {
                        MutateInteger((SettingsMutation.Integer)setting, integerSetting);
                        break;
                    }

                    case BooleanSetting<TStore> booleanSetting:
                    {
                        MutateBoolean((SettingsMutation.Boolean)setting, booleanSetting);
                        break;
                    }

                    case UnsignedIntegerSetting<TStore> unsignedIntegerSetting:
                    {
                        MutateUnsignedInteger((SettingsMutation.UnsignedInteger)setting, unsignedIntegerSetting);
                        break;
                    }

                    case IEnumSetting enumSetting:
                    {
                        MutateEnum((SettingsMutation.Enum)setting, enumSetting);
                        break;
                    }

                    default:
                        // Reached for a setting kind with no case above. The message names the
                        // runtime type of the incoming mutation.
                        throw new ArgumentException("Unknown setting type: " + setting.GetType().Name);
                }
            }

            // Ends the lambda's executable part; the local functions below capture writer from
            // this lambda.
            return;

            void MutateString(SettingsMutation.String setting, StringSetting<TStore> stringSetting)
            {
                var value = setting.Value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    writer.Clear(stringSetting);
                    return;
                }

                // List strings are split on commas and each item is trimmed, so "a, b ,c" becomes
                // ["a","b","c"], while "a,,b" keeps an empty middle item.
                if (stringSetting.IsList)
                {
                    var list = value.Split(',');
                    writer.SetList(stringSetting, list.Select(item => item.Trim()).ToArray());
                    return;
                }

                writer.Set(stringSetting, value);
            }

            void MutateSecureString(SettingsMutation.SecureString setting, SecureStringSetting<TStore> secureStringSetting)
            {
                // RemovePasswordMask is applied first, so the blank test and the stored value both
                // use the unmasked result.
                var value = setting.Value.RemovePasswordMask();
                if (string.IsNullOrWhiteSpace(value))
                {
                    writer.Clear(secureStringSetting);
                    return;
                }

                writer.Set(secureStringSetting, value);
            }

            // Integers have no clear path; the mutation's value is always written.
            void MutateInteger(SettingsMutation.Integer setting, IntegerSetting<TStore> integerSetting) => writer.Set(integerSetting, setting.Value);

            void MutateUnsignedInteger(SettingsMutation.UnsignedInteger setting, UnsignedIntegerSetting<TStore> unsignedIntegerSetting)
            {
                var value = setting.Value;
                // A null unsigned value clears the setting rather than writing zero.
                if (value is null)
                {
                    writer.Clear(unsignedIntegerSetting);
                    return;
                }

                writer.Set(unsignedIntegerSetting, value.Value);
            }

            void MutateBoolean(SettingsMutation.Boolean setting, BooleanSetting<TStore> booleanSetting)
            {
                var value = setting.Value;
                // A null boolean clears the setting, so the three states are true, false and
                // cleared.
                if (value == null)
                {
                    writer.Clear(booleanSetting);
                    return;
                }

                writer.Set(booleanSetting, value.Value);
            }

            void MutateEnum(SettingsMutation.Enum setting, IEnumSetting enumSetting) => writer.SetEnum(enumSetting, setting.Value);
        });
    }

    /// <summary>
    /// Collapses settings that share a Key, so each key appears once in both listing and updating.
    /// </summary>
    private IEnumerable<TVisibleSetting> DistinctSettings => _visibleSettings.DistinctBy(setting => setting.Key);

    private bool HasRequiredRights(TVisibleSetting setting)
    {
        // Settings that are not CommonTenantSettingKind need no right and always pass.
        if (setting is not CommonTenantSettingKind kind)
        {
            return true;
        }

        var controlRight = kind.ControlRight;
        // A null ControlRight means no right is required.
        return controlRight is null || CurrentUser.IsInRight(controlRight);
    }

    /// <summary>
    /// Maps each setting kind to its view model. String lists appear as a plain string from their
    /// stored value, secure strings are returned masked, and enums include their localized value
    /// list. JSON settings throw NotSupportedException, so enumerating GetSettings throws if one
    /// reaches the visitor.
    /// </summary>
    private class SettingViewModelFactory : ISettingVisitor<TStore, SettingViewModel>
    {
        public SettingViewModel String(StringSetting<TStore> setting) => new StringSettingViewModel
        {
            Value = setting.Value
        };

        public SettingViewModel StringList(StringListSetting<TStore> setting) => new StringSettingViewModel
        {
            Value = setting.StoredValue
        };

        /// <summary>
        /// Only the masked form of the secret is placed in the view model.
        /// </summary>
        public SettingViewModel SecureString(SecureStringSetting<TStore> setting) => new SecureStringSettingViewModel
        {
            Value = setting.Value.Value.ToPasswordMask()
        };

        public SettingViewModel Integer(IntegerSetting<TStore> setting) => new IntegerSettingViewModel
        {
            Value = setting.Value,
            Minimum = setting.Minimum,
            Maximum = setting.Maximum
        };

        public SettingViewModel Boolean(BooleanSetting<TStore> setting) => new BooleanSettingViewModel
        {
            Value = setting.Value
        };

        public SettingViewModel UnsignedInteger(UnsignedIntegerSetting<TStore> setting) => new UnsignedIntegerSettingViewModel
        {
            Value = setting.Value,
            Minimum = setting.Minimum,
            Maximum = setting.Maximum
        };

        public SettingViewModel Enum<TEnum>(EnumSetting<TStore, TEnum> enumSetting)
        where TEnum : struct
        {
            return new EnumSettingViewModel<TEnum>
            {
                Value = enumSetting.Value,
                EnumValues = typeof(TEnum).LocalizedEnumValues().ToList()
            };
        }

        public SettingViewModel TimeSpan(TimeSpanSetting<TStore> setting) => new TimeSpanSettingViewModel
        {
            Value = setting.Value,
            Minimum = setting.Minimum,
            Maximum = setting.Maximum
        };

        public SettingViewModel Json<TJson>(JsonSetting<TStore, TJson> setting) => throw new NotSupportedException();
    }
}
