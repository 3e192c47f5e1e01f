/*
 * Upgrades serialized SDataSource JSON from 2016P0R37P2 to 2016P0R37P3 by adding a
 * DateTimeFormatString entry to the settings of ODBC and ADO data sources. Data sources of any
 * other kind are left untouched. CanUpgrade selects objects by qualified class name, and Upgrade
 * then reads TypeProperties to decide whether to act.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P3;

/// <summary>
/// Sets required date time format string in ADO and ODBC DataSource settings
/// </summary>
public class FromV2016P0R37P2OdbcAdoDateFormatStringUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
{
	public Version FromVersion => LegacyModellerVersion.V2016P0R37P2;

	public Version ToVersion => LegacyModellerVersion.V2016P0R37P3;

	public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		var typeProperties = json.ValueAs<JsonObject>("TypeProperties");

		// The check compares exact assembly-qualified names, so a source with any other class or
		// assembly name gets no new setting.
		var dataSourceCls = typeProperties.ValueAs<string>("AssemblyQualifiedName");
		if (dataSourceCls is "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc" ||
			dataSourceCls is "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado")
		{
			// Settings is a serialized list whose items sit under "$values". The new Key/Value
			// pair is appended there without checking for an existing DateTimeFormatString entry.
			var settingListItems = json.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
			var dateFormatSetting = new JsonObject
			{
				["Key"] = "DateTimeFormatString",
				["Value"] = "yyyy-MM-ddTHH:mm:ss.fff"
			};
			settingListItems.Add(dateFormatSetting);
		}
	}

	public bool CanUpgrade(string qualifiedClassName)
	{
		return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
	}

	public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}
}
