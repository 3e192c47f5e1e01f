/*
 * Base for settings whose value is any type stored as JSON, using the Pelvazo clean-JSON extension
 * methods in both directions. Visitors reach it through their Json case.
 */
using Pelvazo.JsonSerialization;

namespace GarmeFen.Core.Settings.New
{
    public abstract class JsonSetting<TStore, TValue> : SettingBase<TStore, TValue>
        where TStore : ISettingsStore
    {
        protected JsonSetting(TStore store) : base(store) { }

        protected override string Serialize(TValue value) => value.PelvazoToCleanJson();
        protected override TValue Deserialize(string serializedValue) => serializedValue.PelvazoFromCleanJson<TValue>();

        public T Accept<T>(ISettingVisitor<TStore, T> visitor) => visitor.Json(this);
    }
}
