/*
 * Connects one data source settings reader to the object upgrade pipeline for serialized
 * SDataSource objects and takes its version range from the reader. CanUpgrade accepts any
 * SDataSource. Upgrade then narrows to the reader's data source type before it rewrites the
 * settings in the object itself and in its two saved setting summaries.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class DictionaryToDictionaryDataSourceSettingsUpgraderAdapter : IJObjectUpgrader
    {
        private const string AssemblyQualifiedNameOrigin = "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

        private readonly IDictionaryDataSourceSettingsReader _reader;

        public DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(IDictionaryDataSourceSettingsReader dataSourceSettingsUpgrader)
        {
            _reader = dataSourceSettingsUpgrader;
        }

        public Version FromVersion => _reader.FromVersion;

        public Version ToVersion => _reader.ToVersion;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Only objects whose stored type name equals the reader's DataSourceTypeName are
            // rewritten; data sources of other types return untouched.
            if (json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName") !=
                _reader.DataSourceTypeName) return;

            new DictionaryToDictionaryDataSourceSettingsUpgrader(_reader).Upgrade(json, "Settings");
            // The summaries are fetched with SafeValueAs, and a null one makes the inner Upgrade
            // return without change. This lets each of the three rewrites run independently of the
            // others.
            new DictionaryToDictionaryDataSourceSettingsUpgrader(_reader).Upgrade(
                    json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary"), "Settings");
            new DictionaryToDictionaryDataSourceSettingsUpgrader(_reader).Upgrade(
                    json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary"), "Settings");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == AssemblyQualifiedNameOrigin;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
