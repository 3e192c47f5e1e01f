/*
 * Applies the caption-option rewrite to the DataSourceSettingsOverrides dictionary of serialized
 * SFromDataSourceTableLoader objects. It checks no data source type, so every such loader gets its
 * Lcid and Delimiter overrides wrapped.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class LoaderDataSourceSettingCaptionOptionUpgrader : IJObjectUpgrader
    {
        private const string AssemblyQualifiedNameOrigin = "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";

        /// <summary>
        /// The CSV reader supplies both the keys and the V2016P0R54 to V2016P0R55 range that
        /// FromVersion and ToVersion report.
        /// </summary>
        private readonly IDictionaryDataSourceSettingsReader _dataSourceSettingsUpgrader = new CsvDataSourceSettingsReader();

        public Version FromVersion => _dataSourceSettingsUpgrader.FromVersion;

        public Version ToVersion => _dataSourceSettingsUpgrader.ToVersion;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            new DictionaryToDictionaryDataSourceSettingsUpgrader(_dataSourceSettingsUpgrader).Upgrade(json, "DataSourceSettingsOverrides");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == AssemblyQualifiedNameOrigin;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
