/*
 * Maps a legacy Zendesk data source's typed properties to Domain, Password and UserName settings
 * for the 2016P0R42 to 2016P0R43 upgrade. Each property is found by its Key. The password is taken
 * from the EncryptedValue field of its nested Value object, so it stays in its stored encrypted
 * form.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System.Linq;
using System.Collections.Generic;
using System;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R43;

/// <summary>
/// Upgrades DataSource of type ObmeDor.DataSource.Zendesk.ZendeskDataSource
/// </summary>
public class ZendeskDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
{
	public string DataSourceTypeName => "ObmeDor.DataSource.Zendesk.ZendeskDataSource, ObmeDor.DataSource.Zendesk";

	public Version FromVersion => LegacyModellerVersion.V2016P0R42;

	public Version ToVersion => LegacyModellerVersion.V2016P0R43;

	public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
	{
		// Single demands exactly one entry per key; a missing or duplicated key throws once the
		// iterator is first enumerated.
		var domain = typeProperties.Single(t => t.ValueAs<string>("Key") == "Domain");
		var password = typeProperties.Single(t => t.ValueAs<string>("Key") == "Password");
		var userName = typeProperties.Single(t => t.ValueAs<string>("Key") == "UserName");

		yield return new DataSourceSetting("Domain", domain.SafeValueAs<string>("Value"));
		// Unlike Domain and UserName, whose values are plain strings, the Password value is an
		// object.
		yield return new DataSourceSetting("Password", password.ValueAs<JsonObject>("Value").SafeValueAs<string>("EncryptedValue"));
		yield return new DataSourceSetting("UserName", userName.SafeValueAs<string>("Value"));
	}
}
