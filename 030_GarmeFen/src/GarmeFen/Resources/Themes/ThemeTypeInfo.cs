/*
 * Describes the theme resource type: its schema is 7.0 and it upgrades from 6.0 onward. Creation
 * is limited to designer-only permissions, and a feature switch controls whether the type is
 * listed.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Themes;
using System.Web;

namespace GarmeFen.Resources.Themes
{
	public class ThemeTypeInfo : ResourceTypeInfo
	{
		public override Version CurrentSchemaVersion
		{
			get
			{
				return new Version(7, 0);
			}
		}
		public override Version MinimumUpgradableSchemaVersion
		{
			get
			{
				return new Version(6, 0);
			}
		}

		public override string LocalizedName
		{
			get
			{
				return ThemeText.ThemeTypeName;
			}
		}
		public override PermissionRequirements PermissionRequirements
		{
			get
			{
				return new DesignerOnlyResourceTypePermissionRequirements(ResourceDesignPermissionAction.Create);
			}
		}
		public override bool IsVisible
		{
			get
			{
				// The switch is read on every access, so toggling ThemeView changes visibility
				// without needing a new instance.
				return ResourceSwitch.ThemeView.Enabled;
			}
		}
		public ThemeTypeInfo()
		{
		}
	}
}
