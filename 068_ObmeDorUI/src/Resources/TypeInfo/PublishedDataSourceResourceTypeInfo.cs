/*
 * Hidden, model-contained data source sub-resource whose current schema follows
 * DataSourceResourceVersions.LatestVersion. Its upgrade steps come from
 * DataSourceResourceUpgraderProvider and run through the base class's wrapper, which silences
 * their messages.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class PublishedDataSourceResourceTypeInfo : PublishedSubResourceTypeInfo
	{
		public override string LocalizedName
		{
			get { return DataSourceText.DataSource; }
		}

		public override Version CurrentSchemaVersion
		{
			get { return DataSourceResourceVersions.LatestVersion; }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			// Versions below this four-part minimum rank lower component by component; 2014.0.80
			// with no revision is among them.
			get { return new Version(2014, 0, 80, 1); }
		}

		protected override IEnumerable<IResourceUpgrade> RegularUpgrades
		{
			get { return DataSourceResourceUpgraderProvider.Upgraders; }
		}
	}
}
