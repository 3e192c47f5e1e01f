/*
 * Presents conflict resources to the portal as a fixed, read-only resource type. Design is the
 * only view mode it advertises, and saving and save-as are both off. It supplies no style sheets
 * and no selection items. Every icon, menu-level and thumbnail answer is a constant that ignores
 * its argument.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Conflicts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts
{
    /// <summary>
    /// Registered as one shared instance exposed only as IResourceView, so every caller receives
    /// this same object.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView) })]
    public class ConflictResourceView : IResourceView
    {
        public Type ResourceType => typeof(ConflictResource);
        public IEnumerable<ResourceControlType> AdvertisedViewModes => new[] { ResourceControlType.Design };
        public bool CanSave => false;
        public bool AllowSaveAs => false;
        public IEnumerable<string> ResourceStyleSheets => Array.Empty<string>();
        public IEnumerable<IResourceSelectionItem> ResourceSelectionItems => Array.Empty<IResourceSelectionItem>();
        
        // The icon does not depend on the properties passed in, so every conflict resource shows
        // the same exclamation mark.
        public ContentPath IconPath(ResourceProperties resourceProperties) => WebCoreContent.Images_Sprited_error_exclamation_mark_svg;
        public IconName IconName(ResourceProperties resourceProperties) => Pelvazo.Web.Core.IconNames.ExclamationMark;
        
        public string ThemePreviewThumbnailUrl(Guid themeId) => null;
        public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        public bool ConsumerViewSupported => false;
        public bool HasReactView => false;
    }
}
