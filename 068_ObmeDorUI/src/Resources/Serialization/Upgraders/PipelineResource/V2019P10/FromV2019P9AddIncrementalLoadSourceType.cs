/*
 * Replaces the PerformSourceIncrementalLoad flag of serialized table and query source loaders with
 * a SourceLoadType string, for the V2019P9 to V2019P10 step. OverrideDataSourceIncrementalSettings
 * is read but kept as it was.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P10
{
	public partial class FromV2019P9AddIncrementalLoadSourceType : IJObjectUpgrader
	{
		#region IJObjectUpgrader
		
		public Version FromVersion => PipelineResourceVersion.V2019P9;
		
		public Version ToVersion => PipelineResourceVersion.V2019P10;
		
		#endregion
		
		#region IJObjectUpgradeTransform
		
		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			bool shouldOverrideDataSourceIncrementalSettings = json.ValueAs<bool>("OverrideDataSourceIncrementalSettings");
			bool performSourceIncrementalLoad = json.ValueAs<bool>("PerformSourceIncrementalLoad");

			// FullRefresh is chosen only when the loader overrides the data source settings and
			// has incremental load off. For example, override false with incremental false still
			// gives Incremental.
			if (shouldOverrideDataSourceIncrementalSettings && !performSourceIncrementalLoad)
			{
				json["SourceLoadType"] = "FullRefresh";
			}
			else
			{
				json["SourceLoadType"] = "Incremental";
			}
			// Only PerformSourceIncrementalLoad is removed, and the override flag stays on the
			// object.
			json.Remove("PerformSourceIncrementalLoad");
		}
		
		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel" || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
		}
		
		#endregion

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
	}
}
