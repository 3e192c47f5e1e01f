/*
 * Describes a data source's settings metadata as key sets. These are the keys that affect tables,
 * those that affect the connection, and those that may be overridden, plus system parameter
 * settings, default sensitive values and a stored file definition.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IDataSourceSettingsMetadata {
    IEnumerable<string> AffectsTablesKeys { get; }
    IEnumerable<string> AffectsConnectionKeys { get; }
    IEnumerable<string> OverridableKeys { get; }
    IEnumerable<ISystemParameterSetting> SystemParameterSettings { get; }
    IDataSourceSettingCollection DefaultSensitiveValues { get; }
    IStoredFileDefinition StoredFileDefinition { get; }
}
