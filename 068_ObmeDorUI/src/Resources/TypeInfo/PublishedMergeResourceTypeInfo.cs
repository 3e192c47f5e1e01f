/*
 * Type metadata for published merges, sharing the merge's localized name, version source, minimum
 * upgradable version and upgraders, which are exposed here as RegularUpgrades rather than
 * Upgrades.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public class PublishedMergeResourceTypeInfo : PublishedSubResourceTypeInfo
    {
        public override string LocalizedName => MergeText.Merge;

        public override Version CurrentSchemaVersion => MergeResourceVersions.LatestVersion;

        public override Version MinimumUpgradableSchemaVersion => new Version("2019.0");

        protected override IEnumerable<IResourceUpgrade> RegularUpgrades => MergeResourceUpgraderProvider.Upgraders;
    }
}
