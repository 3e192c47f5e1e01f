/*
 * Declares retrieval, from a set of metadata definitions, of the settings metadata that depend on
 * one setting key.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IDependentSettingsRetriever {
    IEnumerable<IDataSourceSettingMetadata> GetAllDependentSettingsPostOrder(string settingKey, IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions);
}
