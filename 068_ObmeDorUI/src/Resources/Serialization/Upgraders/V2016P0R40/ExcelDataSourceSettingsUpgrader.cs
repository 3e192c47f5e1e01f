/*
 * Flattens the nested ConnectionInfo object of a legacy Excel data source into six separate
 * settings for the 2016P0R39 to 2016P0R40 upgrade. GetSettings finds the property whose Key is
 * "ConnectionInfo" and takes its Value object. It then yields file location, credentials and
 * parsing options as individual DataSourceSetting entries.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System.Linq;
using System.Collections.Generic;
using System;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R40;

/// <summary>
/// Upgrades DataSource of type ObmeDor.DataSource.Excel.ExcelDataSource
/// </summary>
public class ExcelDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
{
	public string DataSourceTypeName => "ObmeDor.DataSource.Excel.ExcelDataSource, ObmeDor.DataSource.Excel";

	public Version FromVersion => LegacyModellerVersion.V2016P0R39;

	public Version ToVersion => LegacyModellerVersion.V2016P0R40;

	public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
	{
		// Single requires exactly one ConnectionInfo entry; otherwise the first enumeration
		// throws.
		var connectionInfo = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo").ValueAs<JsonObject>("Value");

		yield return new DataSourceSetting("FileLocation", connectionInfo.SafeValueAs<string>("FileLocation"));
		yield return new DataSourceSetting("UserName", connectionInfo.SafeValueAs<string>("UserName"));
		// The password is carried over in its stored encrypted form, taken from the EncryptedValue
		// field of the nested Password object.
		yield return new DataSourceSetting("Password", connectionInfo.ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
		// Lcid, FirstRowIsHeaders and SkipRows are read as typed int and bool values, not as
		// strings.
		yield return new DataSourceSetting("Lcid", connectionInfo.ValueAs<int>("Lcid"));
		yield return new DataSourceSetting("FirstRowIsHeaders", connectionInfo.ValueAs<bool>("FirstRowIsHeaders"));
		yield return new DataSourceSetting("SkipRows", connectionInfo.ValueAs<int>("SkipRows"));
	}
}
