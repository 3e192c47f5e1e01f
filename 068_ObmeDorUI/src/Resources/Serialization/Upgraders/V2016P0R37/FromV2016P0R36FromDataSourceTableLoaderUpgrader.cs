using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37;

/// <summary>
/// This is an upgrader which gets executed when deserializing/upgrading legacy Resources with SFromDataSourceTableLoader class. 
/// Upgrader will upgrade from version 2016P0R36 to version 2016P0R37 by adding property "IncludeTablesFromAdditionalDataSources" to class.
/// </summary>
public class FromV2016P0R36FromDataSourceTableLoaderUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
{
	public Version FromVersion => LegacyModellerVersion.V2016P0R36;

	public Version ToVersion => LegacyModellerVersion.V2016P0R37;

	/// <summary>
	/// Always writes true, so any value already stored for IncludeTablesFromAdditionalDataSources
	/// is overwritten. Objects from this version take the setting on by default.
	/// </summary>
	public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		json["IncludeTablesFromAdditionalDataSources"] = true;
	}

	public bool CanUpgrade(string qualifiedClassName)
	{
		return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";
	}

	public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}
}
