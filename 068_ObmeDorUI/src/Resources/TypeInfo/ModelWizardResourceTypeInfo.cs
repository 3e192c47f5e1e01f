/*
 * Describes a hidden model wizard resource type that requires data modeling permissions, may sit
 * in a ModelResource or a Folder, and pins both its current and minimum schema versions to 1.0.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class ModelWizardResourceTypeInfo : ResourceTypeInfo
	{
		public override string LocalizedName
		{
			get { return ModelWizardText.ModelWizardRibbonResourceName; }
		}

		public override PermissionRequirements PermissionRequirements
		{
			get { return new DataModelingPermissionRequirements(); }
		}

		public override IEnumerable<Type> AllowedContainerTypes
		{
			get
			{
				yield return typeof(ModelResource);
				yield return typeof(Folder);
			}
		}

		public override Version CurrentSchemaVersion
		{
			// With the current and minimum both 1.0, the upgradable range holds that one version
			// and no upgrade steps are needed.
			get { return new Version(1, 0); }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(1, 0); }
		}

		public override bool IsVisible
		{
			get { return false; }
		}
	}
}
