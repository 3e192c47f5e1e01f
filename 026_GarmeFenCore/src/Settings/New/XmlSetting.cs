/*
 * Base for settings whose value is stored as XML text. Serialize turns a null value into null and
 * otherwise uses the Serialize extension, and Deserialize reads the text back through
 * GenericXmlSerializer.
 */
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Settings.New
{
    public abstract class XmlSetting<TStore, TValue> : SettingBase<TStore, TValue>
        where TStore : ISettingsStore
    {
        protected XmlSetting([NotNull]TStore store) : base(store) {}
        protected override string Serialize(TValue value)
        {
            return value == null ? null : value.Serialize().ToString();
        }

        protected override TValue Deserialize(string serializedValue)
        {
            return new GenericXmlSerializer<TValue>().Deserialize(serializedValue);
        }
    }
}
