/*
 * Describes Theme resources, which are offered only in design mode. When the ThemeView resource
 * switch is off, the design control path is empty and no selection item is produced. When it is
 * on, one configuration item appears on every display target except the ribbon, at sort order 200.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

[SingleInstance(As = [typeof(IResourceView), typeof(IWebFormsResourceView)])]
public class ThemeResourceView : InteractiveResourceView<Theme>, IWebFormsResourceView
{
	/// <summary>
	/// ThemeView.StyleSheets is an empty collection, so this view requests no extra stylesheets.
	/// </summary>
	public override IEnumerable<string> ResourceStyleSheets => ThemeView.StyleSheets;

	public override IEnumerable<ResourceControlType> AdvertisedViewModes => [ResourceControlType.Design];

	public override string DesignUserControlPath =>
		ResourceSwitch.ThemeView.Enabled
			? ResourceControl.ResourceControlPath("Themes/ThemeView.ascx")
			: string.Empty;

	protected override ContentPath DefaultIconPath => PortalContent.Controls_UserControls_ResourceControls_Images_IconTheme_svg;

	public bool CanSave => true;

	public bool AllowSaveAs => true;

	public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
	{
		get
		{
			if (ResourceSwitch.ThemeView.Enabled)
				yield return new ResourceSelectionItem(this, ResourceCategory.Configuration,
					ResourceSelectionDisplayTargets.All & ~ResourceSelectionDisplayTargets.Ribbon, 200);
		}
	}

	public IconName IconName(ResourceProperties resourceProperties)
	{
		return Pelvazo.Web.Core.IconNames.Image;
	}

	public MenuLevel MenuLevel(ResourceProperties resourceProperties)
	{
		return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
	}
}
