/*
 * Rewrites the "$type" of a serialized generic List of SBaseLocalColumnReference so that it
 * deserializes as a List of SColumnReference, in the 2016P0R37P3 to 2016P0R38 step. Only the type
 * name changes; the list items are not touched here.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R38;

/// <summary>
/// Upgrades lists of SBaseLocalColumnReference to lists of SColumnReference
/// </summary>
public class FromV2016P0R37P3ColumnReferenceListUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
{
	public Version FromVersion => LegacyModellerVersion.V2016P0R37P3;

	public Version ToVersion => LegacyModellerVersion.V2016P0R38;

	public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		// This uses the same generic, assembly-qualified format that CanUpgrade matches, so only
		// the element type inside the double brackets differs.
		json["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel]], mscorlib";
	}

	public bool CanUpgrade(string qualifiedClassName)
	{
		return qualifiedClassName == "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SBaseLocalColumnReference, ObmeDor.SerializationModel]], mscorlib";
	}

	public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}
}
