/*
 * Registers one shared resource view for calculated members. It points the portal at the design
 * user control and advertises design as its only view mode. It reuses that control's style sheets
 * and offers one selection item in the data model category. Save and save-as are always allowed,
 * and the icon and menu level are fixed whatever resource properties are passed in.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers;

/// <summary>
/// Registered once and exposed under both view interfaces, so one instance answers both lookups.
/// </summary>
[SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
public class CalculatedMemberResourceView : InteractiveResourceView<PelvazoCalculatedMember>, IWebFormsResourceView, IResourceView
{
    public override IEnumerable<string> ResourceStyleSheets => CalculatedMemberView.StyleSheets;
    public bool CanSave => true;
    public bool AllowSaveAs => true;
    public override IEnumerable<ResourceControlType> AdvertisedViewModes => [ResourceControlType.Design];
    public override string DesignUserControlPath => ResourceControl.ResourceControlPath("CalculatedMembers/CalculatedMemberView.ascx");

    protected override ContentPath DefaultIconPath => PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoCalculatedMember_svg;

    public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
    {
        get
        {
            yield return new ResourceSelectionItem(this, Pelvazo.Web.Core.ResourceCategory.DataModel, ResourceSelectionDisplayTargets.All, 110, "c m");
        }
    }

    public IconName IconName(ResourceProperties resourceProperties) => IconNames.Sigma;
    public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.Model;
}
