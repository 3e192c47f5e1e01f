using System;
using System.Configuration;
using System.Linq;

namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// The application-scoped settings read through <see cref="PelvazoSettingsProvider"/> (Config table rows keyed by
    /// the setting's name); a setting with no row has the default given here (the same defaults the newer settings
    /// classes of the same names give).
    /// </summary>
    [SettingsProvider(typeof(PelvazoSettingsProvider))]
    public sealed class PelvazoApplicationSettings : ApplicationSettingsBase, IApplicationSettings
    {
        [ApplicationScopedSetting, DefaultSettingValue("100")]
        public Int32 PublicationMaxSlicerMembers => (Int32)this[nameof(PublicationMaxSlicerMembers)];

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public String ApplicationName => (String)this[nameof(ApplicationName)];

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public String ExternalUrl => (String)this[nameof(ExternalUrl)];

        [ApplicationScopedSetting, DefaultSettingValue("1740")]
        public Int32 ConnectionTimeoutMinutes => (Int32)this[nameof(ConnectionTimeoutMinutes)];

        [ApplicationScopedSetting, DefaultSettingValue("500")]
        public UInt32 DrillThroughRowLimit => (UInt32)this[nameof(DrillThroughRowLimit)];

        [ApplicationScopedSetting, DefaultSettingValue("25")]
        public UInt32 DefaultHorizontalPageSize => (UInt32)this[nameof(DefaultHorizontalPageSize)];

        [ApplicationScopedSetting, DefaultSettingValue("400")]
        public UInt32 DefaultVerticalPageSize => (UInt32)this[nameof(DefaultVerticalPageSize)];

        [ApplicationScopedSetting, DefaultSettingValue("50")]
        public Int32 NamedSetCellLimit => (Int32)this[nameof(NamedSetCellLimit)];

        [ApplicationScopedSetting, DefaultSettingValue("500")]
        public Int32 SlicerComboBoxLimit => (Int32)this[nameof(SlicerComboBoxLimit)];

        [ApplicationScopedSetting, DefaultSettingValue("20")]
        public Int32 MaxConnectionPoolSize => (Int32)this[nameof(MaxConnectionPoolSize)];

        [ApplicationScopedSetting, DefaultSettingValue("1500")]
        public Int32 DatabaseCommandTimeoutSeconds => (Int32)this[nameof(DatabaseCommandTimeoutSeconds)];

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public String BackgroundTaskServers => (String)this[nameof(BackgroundTaskServers)];

        /// <summary>Raised after Save has written the settings, with the names of those that had changed.</summary>
        public event EventHandler<SettingsPersistedEventArgs> SettingsPersisted;

        public override void Save()
        {
            var changed = PropertyValues.Cast<SettingsPropertyValue>().Where(v => v.IsDirty).Select(v => v.Name).ToList();
            base.Save();
            SettingsPersisted?.Invoke(this, new SettingsPersistedEventArgs(changed));
        }

        /// <summary>Drops the values read so far, so the next read takes them from the store again.</summary>
        public void ReloadSettings() => Reload();
    }
}
