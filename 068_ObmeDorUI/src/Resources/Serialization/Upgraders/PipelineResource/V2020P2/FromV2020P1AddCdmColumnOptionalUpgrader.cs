/*
 * Gives a serialized SCdmColumn that has no Optional key the value false, as part of the V2020P1
 * to V2020P2 pipeline upgrade.
 */
#nullable disable
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2020P2
{
	public class FromV2020P1AddCdmColumnOptionalUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		public Version FromVersion => PipelineResourceVersion.V2020P1;

		public Version ToVersion => PipelineResourceVersion.V2020P2;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// The test is on the key, not the value, so an Optional already present is kept
			// whatever its value.
			if (!json.ContainsKey("Optional"))
			{
				json["Optional"] = false;
			}
		}

		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SCdmColumn, ObmeDor.SerializationModel";
		}

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			throw new NotImplementedException();
		}
	}
}
