/*
 * Describes the new dashboard resource type. It advertises both design and interactive modes,
 * allows saving and save-as, and reports that it has a React view and a consumer view. It is
 * offered for selection only while the NewDashboards switch is enabled, and uses the default
 * resource icon.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.Dashboards.New;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.New
{
    [SingleInstance(As = new[] { typeof(IResourceView) })]
    public class DashboardView : IResourceView
    {
        // Keyed to NewDashboard, not the legacy Dashboard type, so both dashboard views can be
        // registered side by side.
        public Type ResourceType => typeof(NewDashboard);

        public IEnumerable<ResourceControlType> AdvertisedViewModes => new[] { ResourceControlType.Design, ResourceControlType.Interactive };

        public bool CanSave => true;

        public bool AllowSaveAs => true;

        public IEnumerable<string> ResourceStyleSheets => Array.Empty<string>();

        public IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // Checked on each access of the property. While the switch is off, the list is
                // empty and new dashboards are not offered.
                if (!ResourceSwitch.NewDashboards.Enabled)
                {
                    return Array.Empty<IResourceSelectionItem>();
                }

                // The single item targets both new-resource selection and association with an
                // existing resource, in the Report category.
                return new[]
                {
                    new ResourceSelectionItem(this, ResourceCategory.Report, ResourceSelectionDisplayTargets.NewResource | ResourceSelectionDisplayTargets.AssociateWithResource, 30, "b"),
                };
            }
        }
        
        public ContentPath IconPath(ResourceProperties resourceProperties) => WebCoreContent.Images_DefaultResourceIcon_svg;
        public IconName IconName(ResourceProperties resourceProperties) => Pelvazo.Web.Core.IconNames.Dashboard;
        
        public string ThemePreviewThumbnailUrl(Guid themeId) => null;
        public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
        public bool ConsumerViewSupported => true;
        // True here, unlike the other resource views in this document, which report false or do
        // not define it.
        public bool HasReactView => true;
    }
}
