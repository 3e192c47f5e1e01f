using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Logging;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Base class for dealing with specialized state on resources
    /// when working with controls.
    /// </summary>
    public abstract class InteractiveResourceView<T> where T : Resource
    {
        /// <summary>
        /// This resource's CSS stylesheets.
        /// </summary>
        public abstract IEnumerable<string> ResourceStyleSheets { get; }

        /// <summary>
        /// Many controls have multiple view modes, and not all controls allow
        /// the user to switch between modes.  This property provides the controls
        /// that are visible to the user.
        /// </summary>
        public virtual IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            // Both modes are advertised by default; a derived view that lets users switch to fewer
            // or more modes overrides this list.
            get { return new[] { ResourceControlType.Interactive, ResourceControlType.View }; }
        }

        /// <summary>
        /// User control virtual path of the design control, must begin with "~"
        /// </summary>
        public virtual string? DesignUserControlPath
        {
            get
            {
                // Null means the resource has no design control; InteractiveUserControlPath relies
                // on this to return null as well.
                return null;
            }
        }

        /// <summary>
        /// Derived from the design control path by replacing every "View" with "Interactive", so a
        /// path like "~/Views/ChartView.ascx" becomes "~/Interactives/ChartInteractive.ascx";
        /// override when the naming does not follow that pattern.
        /// </summary>
        public virtual string? InteractiveUserControlPath
        {
            get
            {
                // Old controls will have a design control in Classic, but none declared in MVC standard config.
                // Don't crash MetaConfigAssert on those views
                if(!DesignUserControlPath.IsNullOrEmpty())
                    return DesignUserControlPath.Replace("View", "Interactive");

                // No design control means no interactive control either, so callers must handle
                // null here.
                return null;
            }
        }

        /// <summary>
        /// Full path of this control's icon, normally we can return the constant we typically
        /// use, but derived classes can customize this path with additional significance.
        /// </summary>
        public virtual ContentPath IconPath(ResourceProperties resourceProperties)
        {
            // The resource properties are ignored by default; overrides may use them to pick a
            // different icon.
            return DefaultIconPath;
        }

        /// <summary>
        /// Typical icon path for this control.
        /// </summary>
        protected virtual ContentPath DefaultIconPath
        {
            get { return WebCoreContent.Images_DefaultResourceIcon_svg; }
        }

        /// <summary>
        /// Some resources will return a string based on a specific theme.  This will
        /// return such strings based on theme id.
        /// </summary>
        public virtual string? ThemePreviewThumbnailUrl(Guid themeId)
        {
            // Null means the resource has no theme-specific thumbnail.
            return null;
        }

        /// <summary>
        /// An enumerable of resource selection items, which determine how the given
        /// resource object will respond to adding a resource to it from Data Explorer.
        /// </summary>
        public virtual IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // An empty list means nothing can be added to this resource from Data Explorer.
                return Array.Empty<IResourceSelectionItem>();
            }
        }

        /// <summary>
        /// Type of resource this class was created for.
        /// </summary>
        public virtual Type ResourceType => typeof(T);

        /// <summary>
        ///  SIMPLE only - can be overridden for SIMPLE if supported
        /// </summary>
        public virtual bool ConsumerViewSupported => false;

        /// <summary>
        /// Can be overridden if the view mode has an corresponding React UI control in MVC Classic
        /// </summary>
        public virtual bool HasReactView => false;
    }
}
