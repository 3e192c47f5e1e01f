/*
 * Common base for typed settings: subclasses supply the key and the string conversion, while this
 * class reads from the store, substitutes the default and validates before writing. Reads go from
 * Value to StoredValue to Store.GetSetting, then to Deserialize. Writes go from WriteTo to
 * Validate, then Serialize, then ISettingWriter.Write with the secure flag. Cache keys, license
 * features and switches default to empty and can be overridden.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.Settings.New
{
    public abstract class SettingBase<TStore,TValue> : ISetting<TStore,TValue>
        where TStore : ISettingsStore
    {
        internal readonly TStore Store;

        public abstract string Key { get; }

        /// <summary>
        /// Serialize a value
        /// </summary>
        /// <param name="value">Outgoing value</param>
        /// <returns>String representation</returns>
        protected abstract string Serialize(TValue value);

        /// <summary>
        /// Deserialize a string
        /// </summary>
        /// <param name="serializedValue">String setting from database</param>
        /// <returns>Deserialized value with correct type</returns>
        protected abstract TValue Deserialize(string serializedValue);

        protected SettingBase(TStore store)
        {
            Store = store;
        }
        
        public virtual TValue Value
        {
            get
            {
                var serializedValue = StoredValue;
                // A null from the store means unset, so DefaultValue is returned without calling
                // Deserialize. An empty string is still passed to Deserialize.
                return serializedValue == null ? DefaultValue : Deserialize(serializedValue);
            }
        }

        public static implicit operator TValue(SettingBase<TStore, TValue> setting) => setting.Value;

        protected virtual TValue DefaultValue => default(TValue);

        public void WriteTo(ISettingWriter writer, string serializedValue)
        {
            // Parsing happens before validation, so a malformed string throws from Deserialize and
            // never reaches Validate.
            var value = Deserialize(serializedValue);
            WriteTo(writer, value);
        }
        public void WriteTo(ISettingWriter writer, TValue value)
        {
            // Validate runs before anything is written, so a rejected value leaves the writer
            // untouched.
            Validate(value);
            writer.Write(Key, Serialize(value), IsSecureSetting);
        }

        protected virtual void Validate(TValue value)
        {
        }

        /// <summary>
        /// Reads through Value, so each call queries the store.
        /// </summary>
        public override string ToString() => Value.ToString();

        public virtual IEnumerable<string> AffectingCacheDependencyKeys
        {
            get { yield break; }
        }

        public virtual IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield break; }
        }

        public virtual bool IsDebugSetting => false;

        public virtual bool HideInCloud => false;

        public virtual bool IsSecureSetting => false;

        public bool HasBeenModified
        {
            get
            {
                var stored = StoredValue;
                // Compares serialized text rather than values, so a stored string equal to
                // Serialize(DefaultValue) counts as unmodified.
                return stored != null && stored != Serialize(DefaultValue);
            }
        }

        public virtual IEnumerable<FeatureSwitch> FeatureSwitches => Enumerable.Empty<FeatureSwitch>();

        public string StoredValue => Store.GetSetting(this); 
    }
}
