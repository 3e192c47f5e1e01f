/*
 * Reads the typed properties of a legacy Toggl data source and turns them into ApiToken, StartDate
 * and EndDate settings for the 2016P0R38 to 2016P0R39 upgrade. GetSettings picks each Key/Value
 * property object supplied by the caller by its "Key". It then yields a DataSourceSetting with the
 * same name.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R39;

/// <summary>
/// Upgrades DataSource of type ObmeDor.DataSource.Toggl.TogglDataSource
/// </summary>
public class TogglDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
{
	public string DataSourceTypeName => "ObmeDor.DataSource.Toggl.TogglDataSource, ObmeDor.DataSource.Toggl";

	public Version FromVersion => LegacyModellerVersion.V2016P0R38;

	public Version ToVersion => LegacyModellerVersion.V2016P0R39;

	public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
	{
		// Single throws when a key is missing or appears more than once, so each of the three keys
		// must occur exactly once. Because this is an iterator, that exception surfaces on first
		// enumeration, not at the call.
		var apiToken = typeProperties.Single(t => t.ValueAs<string>("Key") == "ApiToken");
		var startDate = typeProperties.Single(t => t.ValueAs<string>("Key") == "StartDate");
		var endDate = typeProperties.Single(t => t.ValueAs<string>("Key") == "EndDate");

		yield return new DataSourceSetting("ApiToken", apiToken.SafeValueAs<string>("Value"));
		// The two dates are read as DateTime values rather than strings.
		yield return new DataSourceSetting("StartDate", startDate.SafeValueAs<DateTime>("Value"));
		yield return new DataSourceSetting("EndDate", endDate.SafeValueAs<DateTime>("Value"));
	}
}
