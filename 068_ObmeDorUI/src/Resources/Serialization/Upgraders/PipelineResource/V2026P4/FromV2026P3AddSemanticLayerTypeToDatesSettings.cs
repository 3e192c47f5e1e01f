/*
 * Replaces the date settings loader's StorageEngine value with SemanticLayerType for V2026P4 and
 * maps it back on downgrade, touching only SFromDateSettingsLoader objects.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P4
{
	/// <summary>
	/// Adds the SemanticLayerType property to SFromDateSettingsLoader and removes StorageEngine.
	/// </summary>
	public class FromV2026P3AddSemanticLayerTypeToDatesSettings : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		#region Implementation of IJObjectUpgrader

		public Version FromVersion => PipelineResourceVersion.V2026P3;

		public Version ToVersion => PipelineResourceVersion.V2026P4;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// A loader whose DateSettings is missing or is not a JSON object is left unchanged,
			// and Downgrade does the same.
			if (json["DateSettings"] is not JsonObject dateSettings)
			{
				return;
			}

			// Convert old StorageEngine values to SemanticLayerType
			var storageEngine = dateSettings["StorageEngine"] as string;
			// Only the exact string Tabular is kept as Tabular; any other or absent value, such as
			// Ssas, becomes Multidimensional.
			dateSettings["SemanticLayerType"] = storageEngine == "Tabular" ? "Tabular" : "Multidimensional";
			dateSettings.Remove("StorageEngine");
		}

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			if (json["DateSettings"] is not JsonObject dateSettings)
			{
				return;
			}

			var semanticLayerType = dateSettings["SemanticLayerType"] as string ?? "Multidimensional";
			dateSettings.Remove("SemanticLayerType");
			// An absent SemanticLayerType counts as Multidimensional and gives Ssas, and any value
			// but Multidimensional gives Tabular, so Ssas goes to Multidimensional and back to
			// Ssas.
			dateSettings["StorageEngine"] = semanticLayerType == "Multidimensional" ? "Ssas" : "Tabular";
		}

		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";
		}

		#endregion
	}
}
