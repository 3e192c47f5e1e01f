/*
 * Supplies one shared resource view for named sets, registered as both IResourceView and
 * IWebFormsResourceView. It reuses NamedSetView's stylesheets and user control, offers only a view
 * mode, and lists itself in the ribbon and new-resource menus.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Controls;
using NamedSetView = GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets.NamedSetView;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets
{
    /// <summary>
    /// One instance serves all uses, so no member keeps per-resource state; each returns a constant
    /// or a new value.
    /// </summary>
    [SingleInstance(As = new []{ typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class NamedSetResourceView
        : InteractiveResourceView<PelvazoNamedSet>,
          IWebFormsResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets
        {
            get { return NamedSetView.StyleSheets; }
        }

        public override IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            get { return new[] { ResourceControlType.View }; }
        }

        public override string DesignUserControlPath
        {
            get { return ResourceControl.ResourceControlPath("NamedSets/NamedSetView.ascx"); }
        }

        protected override ContentPath DefaultIconPath
        {
            get { return PortalContent.Controls_UserControls_ResourceControls_NamedSets_IconNamedSet_svg; }
        }

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            // The OR-combined flags place one item in both the ribbon and the new-resource list.
            get { yield return new ResourceSelectionItem(this, ResourceCategory.Elements, ResourceSelectionDisplayTargets.Ribbon | ResourceSelectionDisplayTargets.NewResource, 120, "n s"); }
        }

        // resourceProperties is ignored, so every named set gets the same icon and menu level.
        public IconName IconName(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.IconNames.NamedSet;
        }

        public MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        }

        // Both save flags are constant true.
        public bool CanSave {get { return true; } }
        public bool AllowSaveAs { get { return true; } }
    }
}
