/*
 * Fills in a default relationship cardinality on SPipelineRelationship objects when moving
 * pipelines from V2021P2 to V2022P0; CanUpgrade limits it to that one class name.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P0
{
	/// <summary>
	/// A relationship without a cardinality gets ManyToOne; a value already present is kept.
	/// </summary>
	public class FromV2021P2RelationshipCardinalityDefaultUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		public Version FromVersion => PipelineResourceVersion.V2021P2;

		public Version ToVersion => PipelineResourceVersion.V2022P0;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			if (json["Cardinality"] is null)
				json["Cardinality"] = RelationshipCardinality.ManyToOne;
		}

		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SPipelineRelationship, ObmeDor.SerializationModel";
		}

		/// <summary>
		/// Leaves the object unchanged, so a cardinality added by Upgrade stays in place after a
		/// downgrade.
		/// </summary>
		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
		}
	}
}
