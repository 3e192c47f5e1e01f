/*
 * Type metadata for published solution folders: versions and upgraders come from the solution
 * folder classes, data from 2019.0 onward can be upgraded, and tags are not inherited, as for the
 * regular folder type.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public class PublishedSolutionFolderResourceTypeInfo : PublishedSubResourceTypeInfo
    {
        public override string LocalizedName => SolutionFolderText.PublishedSolutionFolder;

        public override bool ShouldTagsBeInherited => false;

        public override Version CurrentSchemaVersion => SolutionFolderResourceVersions.LatestVersion;

        public override Version MinimumUpgradableSchemaVersion => new Version("2019.0");

        protected override IEnumerable<IResourceUpgrade> RegularUpgrades => SolutionFolderResourceUpgraderProvider.Upgraders;
    }
}
