/*
 * Hidden, model-contained role sub-resource whose current schema is
 * ModelRoleResourceVersions.LatestVersion. Its upgrade steps come from
 * ModelRoleResourceUpgraderProvider and pass through the base class's log-silencing wrapper.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class PublishedModelRoleResourceTypeInfo : PublishedSubResourceTypeInfo
	{
		public override string LocalizedName
		{
			get { return RoleText.Role; }
		}

		public override Version CurrentSchemaVersion
		{
			get { return ModelRoleResourceVersions.LatestVersion; }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			// This is the same four-part minimum used by the other published sub-resource types
			// here.
			get { return new Version(2014, 0, 80, 1); }
		}

		protected override IEnumerable<IResourceUpgrade> RegularUpgrades
		{
			get { return ModelRoleResourceUpgraderProvider.Upgraders; }
		}
	}
}
