/*
 * Describes to the portal how resource-changed events are shown. It names the design user control,
 * the icon and the menu level, and it yields one Publish selection entry. It also takes its empty
 * stylesheet list from the control class.
 */
using Pelvazo.Collections;
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources;
using GarmeFen.Resources.Events;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ResourceChangedEvents
{
    /// <summary>
    /// A single instance is registered and exposed as both IResourceView and IWebFormsResourceView.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class ResourceChangedEventResourceView 
        : InteractiveResourceView<ResourceChangedEvent>
        , IWebFormsResourceView
        , IResourceView
    {
        public override IEnumerable<String> ResourceStyleSheets
        {
            get { return ResourceChangedEventView.StyleSheets; }
        }

        public override IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            get
            {
                // Design is the only view mode offered, and it uses the path below.
                return ResourceControlType.Design.YieldToEnumerable();
            }
        }

        public override string DesignUserControlPath
        {
            get
            {
                return ResourceControl.ResourceControlPath("Events/ResourceChangedEvents/ResourceChangedEventView.ascx");
            }
        }

        protected override Pelvazo.Web.Core.ContentPath DefaultIconPath
        {
            get { return PortalContent.Controls_UserControls_ResourceControls_Events_ResourceChangedEvents_IconResourceChanged_svg; }
        }

        public Boolean CanSave { get { return true; } }

        public Boolean AllowSaveAs { get { return true; } }

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // Yields exactly one entry, in the Publish category and for all display targets,
                // passing 200 as given.
                yield return new ResourceSelectionItem(this, ResourceCategory.Publish, ResourceSelectionDisplayTargets.All, 200);
            }
        }

        // Ignores its argument and returns the same icon name for every resource-changed event.
        public IconName IconName(ResourceProperties resourceProperties)
        {
            return IconNames.ResourceChangedEvent;
        }

        public MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        }
    }
}
