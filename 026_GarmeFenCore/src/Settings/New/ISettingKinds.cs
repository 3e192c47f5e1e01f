using System.Collections.Generic;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// A setting as a store sees it: its key, and what SettingBase tells about it.
    /// </summary>
    public interface ISetting
    {
        string Key { get; }
        IEnumerable<string> AffectingCacheDependencyKeys { get; }
        IEnumerable<string> RequiredLicenseFeatures { get; }
        bool IsDebugSetting { get; }
        bool HideInCloud { get; }
        bool IsSecureSetting { get; }
        bool HasBeenModified { get; }
        IEnumerable<FeatureSwitch> FeatureSwitches { get; }
        string StoredValue { get; }
    }

    /// <summary>
    /// A setting kept in the store TStore.
    /// </summary>
    public interface ISetting<TStore> : ISetting
        where TStore : ISettingsStore
    {
    }

    /// <summary>
    /// A setting whose kind (string, integer, ...) a visitor can tell apart.
    /// </summary>
    public interface IVisitableSetting<TStore> : ISetting<TStore>
        where TStore : ISettingsStore
    {
        T Accept<T>(ISettingVisitor<TStore, T> visitor);
        void WriteTo(ISettingWriter writer, string serializedValue);
    }

    /// <summary>
    /// One method a setting kind; each visitable setting calls the one for its kind.
    /// </summary>
    public interface ISettingVisitor<TStore, out T>
        where TStore : ISettingsStore
    {
        T String(StringSetting<TStore> setting);
        T StringList(StringListSetting<TStore> setting);
        T SecureString(SecureStringSetting<TStore> setting);
        T Integer(IntegerSetting<TStore> setting);
        T Boolean(BooleanSetting<TStore> setting);
        T UnsignedInteger(UnsignedIntegerSetting<TStore> setting);
        T Enum<TEnum>(EnumSetting<TStore, TEnum> enumSetting) where TEnum : struct;
        T TimeSpan(TimeSpanSetting<TStore> setting);
        T Json<TJson>(JsonSetting<TStore, TJson> setting);
    }

    /// <summary>
    /// Receives the key, stored text and secure flag of each setting written.
    /// </summary>
    public interface ISettingWriter
    {
        void Write(string key, string value, bool isSecure);
    }

    /// <summary>
    /// A setting the settings pages list: grouped by category, shown by caption.
    /// </summary>
    public interface IVisibleSetting : ISetting
    {
        string Category { get; }
        string Caption { get; }
        string Description { get; }
    }

    public interface IVisibleSetting<TStore> : IVisibleSetting, IVisitableSetting<TStore>
        where TStore : ISettingsStore
    {
    }

    /// <summary>
    /// A system-wide setting shown on the system settings page.
    /// </summary>
    public interface IVisibleSystemSetting : IVisibleSetting<ISystemSettingsStore>
    {
    }

    /// <summary>
    /// The store of system-wide settings (one for the whole installation).
    /// </summary>
    public interface ISystemSettingsStore : ISettingsStore
    {
    }

    /// <summary>
    /// The store of one organisation's settings.
    /// </summary>
    public interface IOrgSettingsStore : ISettingsStore
    {
    }
}
