using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P5
{
	/// <summary>
	/// Replaces LinkFormatAttributes from SColumnReference list to SLinkFormatAttribute list.
	/// </summary>
	public class FromV2026P4UseTokenBasedLinkAttributes : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		private const string SLinkFormatAttributeListTypeName = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SLinkFormatAttribute, ObmeDor.SerializationModel]], mscorlib";
		private const string SColumnReferenceListTypeName = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel]], mscorlib";

		public Version FromVersion => PipelineResourceVersion.V2026P4;

		public Version ToVersion => PipelineResourceVersion.V2026P5;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// The whole list object is rebuilt, so any existing column references are dropped; the
			// old entries have no token-based equivalent.
			if (json["LinkFormatAttributes"] is JsonObject formatAttributes)
			{
				formatAttributes.Clear();
				// The type tag must match the new element type or the list would deserialize as
				// the old type.
				formatAttributes["$type"] = SLinkFormatAttributeListTypeName;
				formatAttributes["$values"] = new JsonArray();
			}
		}

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// Since downgrading to SColumnReference is no longer possible,
			// a list of SColumnReference could not be recovered and
			// an empty list will be set instead.
			if (json["LinkFormatAttributes"] is JsonObject formatAttributes)
			{
				formatAttributes.Clear();
				// Restores the old list type tag with no entries.
				formatAttributes["$type"] = SColumnReferenceListTypeName;
				formatAttributes["$values"] = new JsonArray();
			}
		}

		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SAttributeAnalytics, ObmeDor.SerializationModel";
		}
	}
}
