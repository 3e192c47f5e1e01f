/*
 * Type metadata for solution folders, which are containers that own their children, may only be
 * placed in a Folder, and do not inherit tags. Models and merges are the ordered children, models
 * first, while two further types are accepted as children without appearing in ChildrenTypesOrder.
 * The same data-modelling permission requirements apply to the folder itself and cascade to its
 * descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObmeDor.Core;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public class SolutionFolderResourceTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion => SolutionFolderResourceVersions.LatestVersion;

        public override Version MinimumUpgradableSchemaVersion => new Version("2019.0");

        public override string LocalizedName => SolutionFolderText.SolutionFolder;

        public override bool IsContainer => true;

        public override bool OwnsChildResources => true;

        public override bool ShouldTagsBeInherited => false;

        protected override IEnumerable<Type> ChildrenTypesOrder => new[] { typeof(ModelResource), typeof(MergeResource) };

        public override IEnumerable<Type> AllowedContainerTypes
        {
            get { yield return typeof(Folder); }
        }

        public override IEnumerable<Type> AllowedChildrenTypes
        {
            get
            {
                var regularChildTypes = new[]
                {
                    typeof(ModelResource),
                    typeof(MergeResource)
                };
                // AllowedChildrenTypes yields ModelResource and MergeResource first, then
                // ModelProcessArtifactResource and ModelWizardResource.
                return regularChildTypes.Concat(HiddenChildTypes);
            }
        }

        private static Type[] HiddenChildTypes => new[]
        {
            typeof(ModelProcessArtifactResource),
            typeof(ModelWizardResource)
        };

        /// <summary>
        /// A new requirements object is created on every access, here and for the cascading
        /// requirements.
        /// </summary>
        public override PermissionRequirements PermissionRequirements => new DataModelingPermissionRequirements();

        public override PermissionRequirements DescendantCascadingPermissionRequirements => new DataModelingPermissionRequirements();

        public override IEnumerable<IResourceUpgrade> Upgrades => SolutionFolderResourceUpgraderProvider.Upgraders;
    }
}
