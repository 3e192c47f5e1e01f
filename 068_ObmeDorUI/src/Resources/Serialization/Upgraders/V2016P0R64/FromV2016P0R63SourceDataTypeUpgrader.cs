using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R64
{
	/// <summary>
	///   The deserialization code was switched from relying on schema inference to the token $type in the json
	///   to indicate the concrete type. Therefore we need to start outputting $type in all json serialized objects.
	/// </summary>
	public class FromV2016P0R63SourceDataTypeUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		public Version FromVersion => LegacyModellerVersion.V2016P0R63;

		public Version ToVersion => LegacyModellerVersion.V2016P0R64;

		/// <summary>
		/// Writes $type onto the column's DataType object and replaces any value already there.
		/// Deserialization can then pick SSourceDataType without inferring it.
		/// </summary>
		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
			=> json.ValueAs<JsonObject>("DataType")["$type"] = "ObmeDor.SerializationModel.SSourceDataType, ObmeDor.SerializationModel";

		public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SSourceColumn, ObmeDor.SerializationModel";

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
	}
}
