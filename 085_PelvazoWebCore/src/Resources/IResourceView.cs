/*
 * Describes how one resource type is presented. It covers the view modes it advertises and whether
 * it can be saved or saved as. It also gives its style sheets, selection items, per-resource icon
 * and menu level, theme preview thumbnails, and whether consumer and React views are supported.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    [RegisterAllImplementations]
    public interface IResourceView
    {
        Type ResourceType { get; }
        IEnumerable<ResourceControlType> AdvertisedViewModes { get; }
        bool CanSave { get; }
        bool AllowSaveAs { get; }
        IEnumerable<string> ResourceStyleSheets { get; }
        IEnumerable<IResourceSelectionItem> ResourceSelectionItems { get; }

        /// <summary>
        /// The icon and menu level take ResourceProperties, so they can vary for each resource
        /// rather than only for each type.
        /// </summary>
        ContentPath IconPath(ResourceProperties resourceProperties);

        IconName IconName(ResourceProperties resourceProperties);

        string ThemePreviewThumbnailUrl(Guid themeId);

        MenuLevel MenuLevel(ResourceProperties resourceProperties);

        bool ConsumerViewSupported { get; }
        bool HasReactView { get;  }
    }
}
