/*
 * Base for DateTime-valued settings. Values are written in the round-trip "O" format with the
 * invariant culture and parsed back with RoundtripKind, so the DateTimeKind survives a save and
 * reload.
 */
using System;
using System.Globalization;

namespace GarmeFen.Core.Settings.New
{
    public abstract class DateTimeSetting<TStore> : SettingBase<TStore,DateTime>
        where TStore : ISettingsStore
    {
        protected DateTimeSetting(TStore store) : base(store) { }

        protected override string Serialize(DateTime value) => value.ToString("O", CultureInfo.InvariantCulture);
        protected override DateTime Deserialize(string serializedValue) => DateTime.Parse(serializedValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        /// <summary>
        /// An unset key reads as DateTime.MinValue.
        /// </summary>
        protected override DateTime DefaultValue => default(DateTime);
    }
}
