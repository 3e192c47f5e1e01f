/*
 * Registers one shared descriptor that maps NullResource to the error view for both design and
 * interactive paths, while advertising only the interactive mode. It supplies a broken-resource
 * icon and a blank icon name, no stylesheets, and no selection items. It reports no consumer or
 * React view, and its menu level is More. Saving and save-as are allowed.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls {
  [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
  public class NullResourceView : IWebFormsResourceView {
    public IEnumerable<ResourceControlType> AdvertisedViewModes => new[] { ResourceControlType.Interactive };
    public Type ResourceType => typeof(NullResource);
    // Design and interactive requests both resolve to the same error view control.
    public string DesignUserControlPath => ErrorView.ControlPath;
    public string InteractiveUserControlPath => ErrorView.ControlPath;

    public bool CanSave => true;
    public bool AllowSaveAs => true;

    public ContentPath IconPath(ResourceProperties resourceProperties) {
      return PortalContent.Controls_UserControls_ResourceControls_Images_IconBrokenResource_svg;
    }
    public IconName IconName(ResourceProperties resourceProperties) {
      return IconNames.Blank;
    }

    public IEnumerable<string> ResourceStyleSheets => System.Array.Empty<string>();
    // Returns null for every theme id.
    public string ThemePreviewThumbnailUrl(Guid themeId) => null;
    public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.More;
    public bool ConsumerViewSupported => false;
    public bool HasReactView => false;
    public IEnumerable<IResourceSelectionItem> ResourceSelectionItems => System.Array.Empty<IResourceSelectionItem>();
  }
}
