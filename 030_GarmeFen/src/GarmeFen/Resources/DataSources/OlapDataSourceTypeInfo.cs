/*
 * Describes the OLAP data source resource type. Schema 10.0 matches the last step in
 * OlapDataSourceBackwardsCompatibility.UpgradeXml. The type cannot be exported, it affects the
 * available connections, it requires licensed reporting configuration permission, and it is
 * visible only while the CreateLegacyCubeServers switch is on.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.DataSources
{
	public class OlapDataSourceTypeInfo : ResourceTypeInfo
	{
		public override System.Version CurrentSchemaVersion
		{
			get { return new System.Version("10.0"); }
		}

		public override System.Version MinimumUpgradableSchemaVersion
		{
			get { return new System.Version("7.0"); }
		}

		public override string LocalizedName
		{
			get { return CubeServerText.OlapDataSourceName; }
		}

		public override bool IsExportable
		{
			get { return false; }
		}

		public override bool AffectsAvailableConnections
		{
			get { return true; }
		}

		public override PermissionRequirements PermissionRequirements
		{
			get { return new LicensedReportingConfigurationPermissionRequirements(); }
		}

		public override bool IsVisible
		{
			get { return ResourceSwitch.CreateLegacyCubeServers.Enabled; }
		}
	}
}
