/*
 * Renames two primitive type names in serialized SSourceDataType objects during the V2016P0R64 to
 * V2016P0R65 step: Integer becomes Long and Numeric becomes Decimal. Any other value is written
 * back as it was, and Downgrade throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R65
{
	public class FromV2016P0R64PrimitiveSourceTypeUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		private readonly IDictionary<string, string> _typeMappings = new Dictionary<string, string>()
		{
			{ "Integer", "Long" },
			{ "Numeric", "Decimal" },
		};

		public Version FromVersion => LegacyModellerVersion.V2016P0R64;

		public Version ToVersion => LegacyModellerVersion.V2016P0R65;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			var currentType = json.ValueAs<string>("PrimitiveType");
			// When _typeMappings.Get gives null, the ?? writes the current value back. Example:
			// Numeric is rewritten as Decimal.
			json["PrimitiveType"] = _typeMappings.Get(currentType) ?? currentType;
		}

		public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SSourceDataType, ObmeDor.SerializationModel";

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
	}
}
