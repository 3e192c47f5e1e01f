/*
 * Supplies a base resource view that has no user controls, view modes, style sheets, selection
 * items or React view, so a subclass needs to provide only its resource type and icon name. The
 * control paths are empty strings rather than null, saving and save-as are allowed, and the menu
 * level is More. The virtual members (view modes, icon path, consumer view support and selection
 * items) are the points a subclass may override.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public abstract class EmptyResourceView : IWebFormsResourceView
    {
        public abstract Type ResourceType { get; }
        public abstract IconName IconName( ResourceProperties resourceProperties );

        public virtual IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            get { return Array.Empty<ResourceControlType>(); }
        }

        public string DesignUserControlPath
        {
            get { return string.Empty; }
        }

        public string InteractiveUserControlPath
        {
            get { return string.Empty; }
        }

        public bool CanSave
        {
            get { return true; }
        }

        public bool AllowSaveAs
        {
            get { return true; }
        }

        public virtual ContentPath IconPath( ResourceProperties resourceProperties )
        {
            return PortalContent.Images_Sprited_file_svg;
        }

        public IEnumerable<string> ResourceStyleSheets { get { return Array.Empty<string>(); } }

        public string ThemePreviewThumbnailUrl( Guid themeId )
        {
            // Returns null for every theme id, so callers must cope with having no preview.
            return null;
        }

        public MenuLevel MenuLevel( ResourceProperties resourceProperties )
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.More;
        }

        public virtual bool ConsumerViewSupported
        {
            get { return false; }
        }

        public bool HasReactView => false;
        public virtual IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get { return Array.Empty<IResourceSelectionItem>(); }
        }
    }
}
