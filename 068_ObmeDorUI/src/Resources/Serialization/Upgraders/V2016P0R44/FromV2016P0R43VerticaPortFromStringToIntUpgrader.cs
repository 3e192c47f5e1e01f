/*
 * Converts the Port entry in a Vertica data source's last test connection settings from a string
 * to an integer, for SDataSource objects going from 2016P0R43 to 2016P0R44. Objects of other data
 * source classes pass through Upgrade without change. The old entry is always removed when found.
 * It is replaced by a new entry at the end of the list only when its text parses as an integer.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R44;

/// <summary>
/// Converts VerticaDataSource port property from String type to Int32 type. 
/// </summary>
public class FromV2016P0R43VerticaPortFromStringToIntUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
{
	public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		if (IsVerticaDataSource(json))
		{
			var settings = json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary")?
				.SafeValueAs<JsonObject>("Settings")?.ValueAs<JsonArray>("$values");
			// SingleOrDefault yields null when there is no Port entry but throws when there are
			// several.
			var portSetting = settings?.Values<JsonObject>().SingleOrDefault(token => token.ValueAs<string>("Key") == "Port");
			var portStringValue = portSetting?.SafeValueAs<string>("Value");
			// Example: Value "5433" is removed and re-added as Key "Port", Value 5433. A Value of
			// "abc" is removed and not re-added.
			if (portSetting is not null)
			{
				settings.Remove(portSetting);
			}
			// int.TryParse returns false for null, so a missing settings list or Port entry leads
			// to no addition.
			if (int.TryParse(portStringValue, out var portNumber) && settings is not null)
			{
				settings.Add(new JsonObject { { "Key", "Port" }, { "Value", portNumber } });
			}
		}
	}

	/// <summary>
	/// Through null-conditional access, an object without TypeProperties compares null with the
	/// name and is treated as not Vertica.
	/// </summary>
	private static bool IsVerticaDataSource(JsonObject json) =>
		(json.SafeValueAs<JsonObject>("TypeProperties")?.SafeValueAs<string>("AssemblyQualifiedName") ==
			"ObmeDor.DataSource.Vertica.VerticaDataSource, ObmeDor.DataSource.Vertica");

	public bool CanUpgrade(string qualifiedClassName)
	{
		return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
	}

	public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}
	
	public Version FromVersion => LegacyModellerVersion.V2016P0R43;
	public Version ToVersion => LegacyModellerVersion.V2016P0R44;
}
