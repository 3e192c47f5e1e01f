/*
 * Describes the legacy dashboard resource type, which uses one view control for both modes and
 * supports a consumer view. It always offers one selection entry for creating new resources and
 * associating with existing ones. Saving and save-as are both allowed, and the menu level is
 * Frequent for every resource.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.New;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// One shared instance is registered under both IResourceView and IWebFormsResourceView.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class DashboardResourceView : InteractiveResourceView<Dashboard>, IWebFormsResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets => DashboardView.StyleSheets;
        public override bool ConsumerViewSupported => true;

        public override string DesignUserControlPath => ResourceControl.ResourceControlPath("Dashboards/DashboardView.ascx");

        //not relevant for legacy Dashboards
        public override string InteractiveUserControlPath => DesignUserControlPath;

        protected override ContentPath DefaultIconPath => PortalContent.Images_Sprited_dashboard_svg;

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // Offered unconditionally. The two display targets are combined with a bitwise OR,
                // so the single item appears for both new-resource selection and association with
                // an existing resource.
                yield return new ResourceSelectionItem(this, ResourceCategory.Report, ResourceSelectionDisplayTargets.NewResource | ResourceSelectionDisplayTargets.AssociateWithResource, 30,
                    "d");
            }
        }

        public IconName IconName(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.IconNames.Dashboard;
        }

        public MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
        }

        public bool CanSave => true;
        public bool AllowSaveAs => true;
    }
}
