/*
 * Base for enum-valued settings that stores the member name and parses it back with Enum.Parse. In
 * this overload the parse is case-sensitive and throws for text it cannot match to TEnum.
 */
using System;

namespace GarmeFen.Core.Settings.New
{
    public abstract class EnumSetting<TStore, TEnum> : SettingBase<TStore, TEnum>, IEnumSetting
        where TStore : ISettingsStore
        where TEnum : struct
    {
        protected EnumSetting(TStore store) : base(store) { }

        protected override string Serialize(TEnum value) => value.ToString();
        protected override TEnum Deserialize(string serializedValue) => (TEnum)Enum.Parse(typeof(TEnum), serializedValue);

        /// <summary>
        /// Dispatches to the visitor's Enum case.
        /// </summary>
        public T Accept<T>(ISettingVisitor<TStore, T> visitor) => visitor.Enum(this);
    }
}
