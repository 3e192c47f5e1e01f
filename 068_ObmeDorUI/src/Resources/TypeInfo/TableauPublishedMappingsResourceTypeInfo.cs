/*
 * Gives the schema rules for the Tableau published mappings resource: the current version is the
 * highest declared one, versions below 2019.1 cannot be upgraded, and upgrades come from the
 * upgrader provider.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public class TableauPublishedMappingsResourceTypeInfo : PublishedSubResourceTypeInfo
    {
        public override Version CurrentSchemaVersion => TableauPublishedMappingsResourceVersions.LatestVersion;

        public override Version MinimumUpgradableSchemaVersion => TableauPublishedMappingsResourceVersion.V2019P1;

        protected override IEnumerable<IResourceUpgrade> RegularUpgrades => TableauPublishedMappingsResourceUpgraderProvider.Upgraders;
    }
}
