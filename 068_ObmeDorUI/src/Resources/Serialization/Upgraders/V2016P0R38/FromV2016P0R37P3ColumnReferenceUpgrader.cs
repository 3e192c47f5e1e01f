/*
 * Merges four legacy column types into the single SColumnReference type when upgrading from
 * 2016P0R37P3 to 2016P0R38. The four types are invalid, local and remote column references and
 * column state. CanUpgrade picks objects by qualified class name, and Upgrade only overwrites
 * "$type", leaving every other property of the object as it was.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R38;

/// <summary>
/// Upgrades column reference and column state types to SColumnReference
/// </summary>
public class FromV2016P0R37P3ColumnReferenceUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
{
	public Version FromVersion => LegacyModellerVersion.V2016P0R37P3;

	public Version ToVersion => LegacyModellerVersion.V2016P0R38;

	public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		json["$type"] = "ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel";
	}

	public bool CanUpgrade(string qualifiedClassName)
	{
		// Plain string equality is used, so a name differing in spacing or assembly part is not
		// matched and keeps its old type.
		return qualifiedClassName == "ObmeDor.SerializationModel.SInvalidColumnReference, ObmeDor.SerializationModel" ||
			qualifiedClassName == "ObmeDor.SerializationModel.SLocalColumnReference, ObmeDor.SerializationModel" ||
			qualifiedClassName == "ObmeDor.SerializationModel.SRemoteColumnReference, ObmeDor.SerializationModel" ||
			qualifiedClassName == "ObmeDor.SerializationModel.SColumnState, ObmeDor.SerializationModel";
	}

	public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}
}
