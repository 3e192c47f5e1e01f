/*
 * Describes how Import resources are shown. It is registered as one shared instance for both
 * IResourceView and IWebFormsResourceView. It offers only the View mode and disallows save and
 * save-as. It points at the Imports/ImportView.ascx control and uses ImportView's style sheets.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    /// <summary>
    /// Because one instance is shared, every member returns a fixed value and keeps no per-resource
    /// state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class ImportResourceView : InteractiveResourceView<Import>, IWebFormsResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets
        {
            get { return ImportView.StyleSheets; }
        }

        public override IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            get { return new[] { ResourceControlType.View }; }
        }

        public bool CanSave
        {
            get { return false; }
        }

        public bool AllowSaveAs
        {
            get { return false; }
        }

        // Returns the import icon whatever properties are passed in; MenuLevel likewise ignores
        // its argument and always gives LessFrequent.
        public IconName IconName(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.IconNames.Import;
        }

        public Pelvazo.Web.Core.Resources.MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        }
        
        protected override ContentPath DefaultIconPath
        {
            get
            {
                return PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Import_svg;
            }
        }

        public override string DesignUserControlPath
        {
            get
            {
                return ResourceControl.ResourceControlPath("Imports/ImportView.ascx");
            }
        }
    }
}
