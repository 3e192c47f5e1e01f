/*
 * Upgrades a serialized object whose typed properties are stored as a list under
 * TypeProperties.Properties into a Settings collection of key/value entries. The abstract base
 * does the work. An injected provider turns the property objects into DataSourceSetting items, the
 * target property is replaced with an empty collection template, and one entry is appended per
 * setting that has a value. The two subclasses differ only in the template: one yields a
 * dictionary-typed collection, the other a list of key/value pairs.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders
{
    public abstract class TypedPropertiesToDataSourceSettingsUpgrader
    {
        private readonly ITypedPropertiesToDictionaryDataSourceSettingsProvider settingsProvider;

        protected TypedPropertiesToDataSourceSettingsUpgrader(
            ITypedPropertiesToDictionaryDataSourceSettingsProvider settingsProvider)
        {
            this.settingsProvider = settingsProvider;
        }

        /// <summary>
        /// The properties are read before anything is written or removed. The adapters pass the
        /// same object as json and target, so removing Properties first would leave the provider
        /// nothing to read.
        /// </summary>
        public void Upgrade(
            JsonObject json,
            JsonObject target,
            string targetPropertyName,
            IUpgradeMessageLogger logger)
        {
            // The null-conditional covers only json itself. A null json yields a null array, which
            // the next line turns into an empty one.
            JsonArray? typeProperties = json
                ?.ValueAs<JsonObject>("TypeProperties")
                .ValueAs<JsonObject>("Properties")
                .ValueAs<JsonArray>("$values");

            // The provider receives every property object in order, plus the logger for messages
            // produced while reading them.
            var settings = settingsProvider.GetSettings(typeProperties?.Values<JsonObject>().ToArray() ?? Array.Empty<JsonObject>(), logger);

            // Any existing value under the target name is overwritten by a fresh empty collection
            // parsed from the subclass template.
            target[targetPropertyName] = SettingsTemplate.ParseJsonObject();

            JsonArray settingsValues = target.ValueAs<JsonObject>(targetPropertyName)
                .ValueAs<JsonArray>("$values");

            settings
                .ForEach(s => AddSetting(settingsValues, s));

            // Properties is dropped from TypeProperties once the settings are built, so the old
            // list is not kept beside the new one.
            json?.ValueAs<JsonObject>("TypeProperties")
                .Remove("Properties");
        }

        /// <summary>
        /// Settings whose Value is null are skipped. For example, Key "Server" with a null value
        /// adds no entry, while Key "Port" with 1433 adds {Key: "Port", Value: 1433}.
        /// </summary>
        private static void AddSetting(JsonArray settings, DataSourceSetting dataSourceSetting)
        {
            if (dataSourceSetting.Value != null)
            {
                settings.Add(new JsonObject
                {
                    ["Key"] = dataSourceSetting.Key,
                    ["Value"] = dataSourceSetting.Value
                });
            }
        }

        /// <summary>
        /// The JSON text of an empty collection whose $type decides the shape of the Settings
        /// property. It must contain a $values array, because Upgrade appends into it.
        /// </summary>
        protected abstract string SettingsTemplate { get; }
    }

    public class TypedPropertiesToDictionaryDataSourceSettingsUpgrader :
        TypedPropertiesToDataSourceSettingsUpgrader
    {
        public TypedPropertiesToDictionaryDataSourceSettingsUpgrader(
            ITypedPropertiesToDictionaryDataSourceSettingsProvider settingsProvider)
            : base(settingsProvider)
        {
        }

        /// <summary>
        /// Template for a Dictionary of string to object with an empty $values array.
        /// </summary>
        protected override string SettingsTemplate =>
            "{\r\n    \"$type\": \"System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib\",\r\n    \"$values\": []\r\n  }";
    }

    public class TypedPropertiesToListDataSourceSettingsUpgrader :
        TypedPropertiesToDataSourceSettingsUpgrader
    {
        public TypedPropertiesToListDataSourceSettingsUpgrader(
            ITypedPropertiesToDictionaryDataSourceSettingsProvider settingsProvider)
            : base(settingsProvider)
        {
        }

        /// <summary>
        /// Template for a List of KeyValuePair of string to object with an empty $values array.
        /// </summary>
        protected override string SettingsTemplate =>
            "{\r\n    \"$type\": \"System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib\",\r\n    \"$values\": []\r\n  }";
    }
}
