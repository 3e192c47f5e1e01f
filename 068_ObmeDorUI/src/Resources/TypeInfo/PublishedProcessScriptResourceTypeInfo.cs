/*
 * Hidden, model-contained script sub-resource that reuses
 * ProcessScriptResourceVersions.LatestVersion and ProcessScriptResourceUpgraderProvider. Its
 * upgrades are wrapped by the base class so that their messages are discarded.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class PublishedProcessScriptResourceTypeInfo : PublishedSubResourceTypeInfo
	{
		public override string LocalizedName
		{
			// Shares its display text with ProcessScriptResourceTypeInfo, even though IsVisible is
			// false here.
			get { return ProcessScriptText.DatabaseScript; }
		}

		public override Version CurrentSchemaVersion
		{
			get { return ProcessScriptResourceVersions.LatestVersion; }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(2014, 0, 80, 1); }
		}

		protected override IEnumerable<IResourceUpgrade> RegularUpgrades
		{
			get { return ProcessScriptResourceUpgraderProvider.Upgraders; }
		}
	}
}
