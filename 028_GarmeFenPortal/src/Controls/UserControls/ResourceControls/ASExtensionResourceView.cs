/*
 * Registers a single shared instance of this view as both IResourceView and IWebFormsResourceView
 * for ASExtension resources. The view offers only the Design mode, which loads the
 * ASExtensions/ASExtensionView.ascx user control. Its style sheets come from ASExtensionView. The
 * resource is offered for new-resource selection only while the CubeExtensionEditing switch is
 * enabled.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using ASExtension = GarmeFen.Resources.ASExtensions.ASExtension;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class ASExtensionResourceView : InteractiveResourceView<ASExtension>, IWebFormsResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets
        {
            get
            {
              // Shares the static list with ASExtensionView, which is empty, so this view adds no
              // style sheets.
              return ASExtensionView.StyleSheets;
            }
        }

        public override IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            get
            {
                return new[] { ResourceControlType.Design };
            }
        }

        public override string DesignUserControlPath
        {
            get
            {
                return ResourceControl.ResourceControlPath("ASExtensions/ASExtensionView.ascx");
            }
        }

        protected override ContentPath DefaultIconPath
        {
            get
            {
                return PortalContent.Controls_UserControls_ResourceControls_ASExtensions_IconExtensions_svg;
            }
        }

        public bool CanSave => true;

        public bool AllowSaveAs => true;

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // When the switch is off the iterator yields nothing, so no selection item is
                // produced.
                if (GarmeFen.Resources.ResourceSwitch.CubeExtensionEditing.Enabled)
                {
                    yield return new ResourceSelectionItem(this, ResourceCategory.Elements, ResourceSelectionDisplayTargets.NewResource, 200);
                }
            }
        }

        public Pelvazo.Web.Core.IconName IconName(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
        {
            return null;
        }

        // The menu level is the same for every resource; the resourceProperties argument is not
        // read.
        public MenuLevel MenuLevel(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
        }
    }
}
