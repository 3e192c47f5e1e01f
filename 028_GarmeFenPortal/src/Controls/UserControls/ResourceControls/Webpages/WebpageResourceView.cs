/*
 * Registers the webpage resource view as one shared instance exposed both as IResourceView and as
 * IWebFormsResourceView. Design and interactive modes load the same WebpageView.ascx control. The
 * view always offers a single Report-category selection item for all targets, supports the
 * consumer view, and uses the web icon at the frequent menu level.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Webpages
{
	/// <summary>
	/// Implementation of a <see cref="IResourceView"/> for <see cref="Webpage"/>s.
	/// </summary>
	[SingleInstance(As = new[] {typeof (IResourceView), typeof (IWebFormsResourceView)})]
	public class WebpageResourceView : InteractiveResourceView<Webpage>, IWebFormsResourceView
	{
		public override IEnumerable<string> ResourceStyleSheets => WebpageView.StyleSheets;

		public override string DesignUserControlPath => ResourceControl.ResourceControlPath("Webpages/WebpageView.ascx");

		// Both modes load one control, and WebpageView itself distinguishes design mode.
		public override string InteractiveUserControlPath => DesignUserControlPath;

		protected override ContentPath DefaultIconPath => PortalContent.Images_Sprited_web_svg;

		public bool CanSave => true;

		public bool AllowSaveAs => true;

		public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			// The item is yielded unconditionally, so webpages are always selectable.
			get { yield return new ResourceSelectionItem(this, ResourceCategory.Report, ResourceSelectionDisplayTargets.All); }
		}

		public IconName IconName( ResourceProperties resourceProperties ) => Pelvazo.Web.Core.IconNames.Web;

		public MenuLevel MenuLevel( ResourceProperties resourceProperties ) => Pelvazo.Web.Core.Resources.MenuLevel.Frequent;

		public override bool ConsumerViewSupported => true;
	}
}
