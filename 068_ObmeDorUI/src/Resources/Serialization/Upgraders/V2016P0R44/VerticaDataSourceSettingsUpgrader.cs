/*
 * Flattens the ConnectionInfo object of a legacy Vertica data source into Server, Port, Database,
 * UserName, Password and Schema settings for the 2016P0R43 to 2016P0R44 upgrade. Lookups use
 * SingleOrDefault and null-conditional access. As a result, a missing ConnectionInfo still yields
 * all six settings, each with a null value.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System.Linq;
using System.Collections.Generic;
using System;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R44;

/// <summary>
/// Upgrades DataSource of type ObmeDor.DataSource.Vertica.VerticaDataSource
/// </summary>
public class VerticaDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
{
	public string DataSourceTypeName => "ObmeDor.DataSource.Vertica.VerticaDataSource, ObmeDor.DataSource.Vertica";

	public Version FromVersion => LegacyModellerVersion.V2016P0R43;

	public Version ToVersion => LegacyModellerVersion.V2016P0R44;

	public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
	{
		// SingleOrDefault still throws if more than one ConnectionInfo entry exists.
		var connectionInfo = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "ConnectionInfo")?.SafeValueAs<JsonObject>("Value");

		yield return new DataSourceSetting("Server", connectionInfo?.SafeValueAs<string>("Server"));
		// Port is read as an int. This is the same step in which the test connection summary's
		// Port is rewritten as an integer.
		yield return new DataSourceSetting("Port", connectionInfo?.SafeValueAs<int>("Port"));
		yield return new DataSourceSetting("Database", connectionInfo?.SafeValueAs<string>("Database"));
		yield return new DataSourceSetting("UserName", connectionInfo?.SafeValueAs<string>("UserName"));
		// The password keeps its encrypted form, read from the nested EncryptedValue field.
		yield return new DataSourceSetting("Password", connectionInfo?.SafeValueAs<JsonObject>("Password")?.SafeValueAs<string>("EncryptedValue"));
		yield return new DataSourceSetting("Schema", connectionInfo?.SafeValueAs<string>("Schema"));
	}
}
