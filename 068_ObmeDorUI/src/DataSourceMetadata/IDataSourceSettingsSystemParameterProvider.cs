/*
 * Declares derivation of system parameters from a data source's setting metadata definitions
 * together with the current setting values.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IDataSourceSettingsSystemParameterProvider {
    IEnumerable<SystemParameter> GetParameters(IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions, IDataSourceSettingCollection settingValues);
}
