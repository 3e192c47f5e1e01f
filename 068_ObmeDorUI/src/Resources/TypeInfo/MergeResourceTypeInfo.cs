/*
 * Type metadata for merge resources: the current schema version comes from MergeResourceVersions,
 * data from 2019.0 onward can be upgraded, and a merge may only sit inside a
 * SolutionFolderResource.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public class MergeResourceTypeInfo : ModellerSubResourceTypeInfo
    {
        public override Version CurrentSchemaVersion => MergeResourceVersions.LatestVersion;

        /// <summary>
        /// With 2019.0 as the only declared merge version, this equals the current version.
        /// </summary>
        public override Version MinimumUpgradableSchemaVersion => new Version("2019.0");

        public override string LocalizedName => MergeText.Merge;

        public override IEnumerable<Type> AllowedContainerTypes => new[] { typeof(SolutionFolderResource) };

        public override IEnumerable<IResourceUpgrade> Upgrades => MergeResourceUpgraderProvider.Upgraders;
    }
}
