/*
 * Describes the model resource: a container that owns its children, may sit only in a folder and
 * does not pass tags down. It requires data modelling permission both for itself and, cascading,
 * for its descendants. Its allowed children are the ordered list from ModelTypesProvider plus
 * hidden types, which are accepted as children but left out of that order. Schema versions and
 * upgrades come from ModelResourceVersions and ModelResourceUpgraderProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class ModelResourceTypeInfo : ResourceTypeInfo
	{
		public override string LocalizedName => ModelText.Model;

		public override bool IsContainer => true;

		public override bool OwnsChildResources => true;

		public override bool ShouldTagsBeInherited => false;

		protected override IEnumerable<Type> ChildrenTypesOrder => ModelTypesProvider.ChildrenTypesOrder;

		public override IEnumerable<Type> AllowedContainerTypes
		{
			get { yield return typeof(Folder); }
		}

		public override IEnumerable<Type> AllowedChildrenTypes
			=> ModelTypesProvider.ChildrenTypesOrder.Concat(HiddenChildTypes);

		/// <summary>
		/// Published variants plus process artifact, wizard and analytics resources; a new array is
		/// built on each read.
		/// </summary>
		private static Type[] HiddenChildTypes => new[]
			{
				typeof(PublishedDataSourceResource), typeof(PublishedPipelineResource),
				typeof(PublishedModelResource), typeof(PublishedModelRoleResource),
				typeof(ModelProcessArtifactResource), typeof(ModelWizardResource), typeof(ModelAnalyticsResource)
			};

		public override PermissionRequirements PermissionRequirements => new DataModelingPermissionRequirements();

		public override PermissionRequirements DescendantCascadingPermissionRequirements => new DataModelingPermissionRequirements();

		public override Version CurrentSchemaVersion => ModelResourceVersions.LatestVersion;

		public override Version MinimumUpgradableSchemaVersion => new Version("2014.0.80.1");
		public override IEnumerable<IResourceUpgrade> Upgrades => ModelResourceUpgraderProvider.Upgraders;
	}
}
