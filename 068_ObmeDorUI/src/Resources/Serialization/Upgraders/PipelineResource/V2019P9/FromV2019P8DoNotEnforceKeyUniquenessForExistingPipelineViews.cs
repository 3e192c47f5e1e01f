/*
 * Renames ShouldCreatePk to EnforceUniqueness on serialized SPipeline objects, for the V2019P8 to
 * V2019P9 step. It also turns uniqueness off for pipelines materialized as views.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P9
{
	public partial class FromV2019P8DoNotEnforceKeyUniquenessForExistingPipelineViews : IJObjectUpgrader
	{
		#region IJObjectUpgrader
		
		public Version FromVersion => PipelineResourceVersion.V2019P8;
		
		public Version ToVersion => PipelineResourceVersion.V2019P9;
		
		#endregion
		
		#region IJObjectUpgradeTransform
		
		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// The old value is carried over first, so pipelines that are not views keep whatever
			// ShouldCreatePk held.
			json["EnforceUniqueness"] = json["ShouldCreatePk"];
			json.Remove("ShouldCreatePk");

			var materializationMode = json.ValueAs<string>("MaterializationMode");
			
			// For example, MaterializationMode View or OptimizedForReporting sets
			// EnforceUniqueness to false even when ShouldCreatePk was true, while Table keeps the
			// old value.
			bool isPipelineView = materializationMode == "View" || materializationMode == "OptimizedForReporting";
			
			if (isPipelineView)
			{
				json["EnforceUniqueness"] = false;
			}
		}
		
		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
		}
		
		#endregion

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
	}
}
