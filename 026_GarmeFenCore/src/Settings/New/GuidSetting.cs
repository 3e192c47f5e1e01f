/*
 * Base for Guid settings. Values round-trip through Guid.ToString and Guid.Parse, and because
 * DefaultValue is not overridden, an unset key yields default(Guid).
 */
using System;

namespace GarmeFen.Core.Settings.New
{
    public abstract class GuidSetting<TStore> : SettingBase<TStore, Guid>
        where TStore : ISettingsStore
    {
        protected GuidSetting(TStore store) : base(store) { }

        protected override string Serialize(Guid value) => value.ToString();
        protected override Guid Deserialize(string serializedValue) => Guid.Parse(serializedValue);
    }
}
