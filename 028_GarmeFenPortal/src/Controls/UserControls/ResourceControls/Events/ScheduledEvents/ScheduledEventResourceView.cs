/*
 * Describes how a scheduled event resource is shown in the portal. One shared instance is
 * registered as both IResourceView and IWebFormsResourceView. It advertises only the design view
 * mode and loads the ScheduledEventView user control for it, allows save and save-as, and offers
 * one Publish selection item.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Events;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ScheduledEvents
{
	[SingleInstance(As = new[] {typeof(IResourceView), typeof(IWebFormsResourceView)})]
	public class ScheduledEventResourceView : GarmeFen.Portal.Controls.InteractiveResourceView<ScheduledEvent>,
		IWebFormsResourceView
	{
		// Reads the static list on ScheduledEventView so the view and its control share one
		// source; that list is empty.
		public override IEnumerable<string> ResourceStyleSheets => ScheduledEventView.StyleSheets;

		public override string DesignUserControlPath => ResourceControl.ResourceControlPath("Events/ScheduledEvents/ScheduledEventView.ascx");

		public override IEnumerable<ResourceControlType> AdvertisedViewModes =>
			new[] {ResourceControlType.Design};

		public bool CanSave => true;

		public bool AllowSaveAs => true;

		protected override ContentPath DefaultIconPath =>
			PortalContent.Controls_UserControls_ResourceControls_Events_ScheduledEvents_IconScheduledEvent_svg;

		public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				yield return new ResourceSelectionItem(this, ResourceCategory.Publish, ResourceSelectionDisplayTargets.Default);
			}
		}

		public IconName IconName(ResourceProperties resourceProperties) => Pelvazo.Web.Core.IconNames.ScheduledEvent;

		public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
	}
}
