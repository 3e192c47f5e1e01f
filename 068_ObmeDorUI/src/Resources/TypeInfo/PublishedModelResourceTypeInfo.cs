/*
 * Hidden, model-contained model sub-resource whose schema follows
 * ModelResourceVersions.LatestVersion. Its upgraders come from ModelResourceUpgraderProvider and
 * are wrapped by the base class so their log messages are dropped.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class PublishedModelResourceTypeInfo : PublishedSubResourceTypeInfo
	{
		public override string LocalizedName
		{
			get { return ModelText.PublishedModel; }
		}

		public override bool ShouldTagsBeInherited
		{
			// Overrides the inherited default so this sub-resource does not take tags from its
			// container.
			get { return false; }
		}

		public override Version CurrentSchemaVersion
		{
			get { return ModelResourceVersions.LatestVersion; }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(2014, 0, 80, 1); }
		}

		protected override IEnumerable<IResourceUpgrade> RegularUpgrades
		{
			get { return ModelResourceUpgraderProvider.Upgraders; }
		}
	}
}
