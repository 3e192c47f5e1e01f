/*
 * Registers one shared view descriptor for drill-through cell sets under both resource-view
 * interfaces. It points design mode at the drill-through user control, supports the consumer view,
 * allows save and save-as, and offers a single selection item. The icon name is the drill-through
 * icon, and the menu level is Frequent regardless of the resource properties passed in.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.CellSets;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls {
  [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
  public class DrillThroughCellSetResourceView : CellSetResourceView<DrillThroughCellSet>, IWebFormsResourceView {
    public override bool ConsumerViewSupported => true;

    public override string DesignUserControlPath => ResourceControl.ResourceControlPath("DrillThroughCellSets/DrillThroughCellSetView.ascx");
    protected override ContentPath DefaultIconPath => PortalContent.Images_Sprited_drillthrough_svg;

    public bool CanSave => true;
    public bool AllowSaveAs => true;

    public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems {
      // The single item goes in the Miscellaneous category and is flagged for both the ribbon and
      // the new-resource list by OR-ing the two display targets.
      get { yield return new ResourceSelectionItem(this, ResourceCategory.Miscellaneous, ResourceSelectionDisplayTargets.Ribbon | ResourceSelectionDisplayTargets.NewResource, 40, "i"); }
    }

    public IconName IconName(ResourceProperties resourceProperties) {
      return IconNames.Drillthrough;
    }
    public MenuLevel MenuLevel(ResourceProperties resourceProperties) {
      return Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
    }
  }
}
