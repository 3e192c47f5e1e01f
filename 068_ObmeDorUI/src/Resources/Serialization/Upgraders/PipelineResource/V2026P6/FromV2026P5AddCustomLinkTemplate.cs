/*
 * Adds CustomLinkTemplate to SAttributeAnalytics objects for V2026P6 and removes it again on
 * downgrade.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P6
{
	/// <summary>
	/// Adds the CustomLinkTemplate property to SAttributeAnalytics.
	/// </summary>
	public class FromV2026P5AddCustomLinkTemplate : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		#region Implementation of IJObjectUpgrader

		public Version FromVersion => PipelineResourceVersion.V2026P5;

		public Version ToVersion => PipelineResourceVersion.V2026P6;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// Set unconditionally, so any CustomLinkTemplate already present is overwritten with
			// the empty string.
			json["CustomLinkTemplate"] = "";
		}

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// Drops the property entirely, restoring the V2026P5 shape.
			json.Remove("CustomLinkTemplate");
		}

		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SAttributeAnalytics, ObmeDor.SerializationModel";
		}

		#endregion
	}
}
