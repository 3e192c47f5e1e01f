/*
 * Marks the step from V2026P6 to V2026P7 with a transform that changes nothing: CanUpgrade accepts
 * no class name, and Upgrade and Downgrade both leave the object as it is.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P7
{
	public class FromV2026P6EmptyMergeUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		#region Implementation of IJObjectUpgrader

		public Version FromVersion => PipelineResourceVersion.V2026P6;

		public Version ToVersion => PipelineResourceVersion.V2026P7;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
		}

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
		}

		public bool CanUpgrade(string qualifiedClassName)
		{
			return false;
		}

		#endregion
	}
}
