using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P0
{
	/// <summary>
	/// Every relationship gets ManyToOne cardinality, overwriting any value already present.
	/// </summary>
	public class FromV2021P2RelationshipCardinalityDefaultUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		public Version FromVersion => PipelineResourceVersion.V2021P2;

		public Version ToVersion => PipelineResourceVersion.V2022P0;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			json["Cardinality"] = RelationshipCardinality.ManyToOne;
		}

		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SPipelineRelationship, ObmeDor.SerializationModel";
		}

		/// <summary>
		/// Downgrade leaves Cardinality in place.
		/// </summary>
		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
		}
	}
}
