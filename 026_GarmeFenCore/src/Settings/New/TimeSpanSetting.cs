/*
 * Base for TimeSpan settings that requires subclasses to declare both bounds and rejects writes
 * outside them, inclusive at both ends. Values use the invariant constant "c" format, so one day
 * is stored as 1.00:00:00 and five seconds as 00:00:05. An unset key reads as TimeSpan.Zero.
 */
using System;
using System.Globalization;

namespace GarmeFen.Core.Settings.New
{
    public abstract class TimeSpanSetting<TStore> : SettingBase<TStore, TimeSpan>
        where TStore : ISettingsStore
    {
        protected TimeSpanSetting(TStore store) : base(store) { }

        public abstract TimeSpan Minimum { get; }
        public abstract TimeSpan Maximum { get; }

        protected override void Validate(TimeSpan value)
        {
            if (value < Minimum || value > Maximum)
            {
                throw new SettingValidationException("{0} must be between {1} and {2}", 
                    CoreSettingsText.Error_TimeSpanParameterShouldBeWithinRange,
                    this,
                    Minimum, Maximum);
            }
        }

        protected override string Serialize(TimeSpan value) => value.ToString("c", CultureInfo.InvariantCulture);
        protected override TimeSpan Deserialize(string serializedValue) => TimeSpan.Parse(serializedValue, CultureInfo.InvariantCulture);

        public T Accept<T>(ISettingVisitor<TStore, T> visitor) => visitor.TimeSpan(this);

        protected override TimeSpan DefaultValue => TimeSpan.Zero;
    }
}
