/*
 * Describes rich text object resources to the portal as one shared instance, registered both as a
 * resource view and as a Web Forms resource view. Design and interactive modes load the same user
 * control, the style sheets come from that control's static list, and saving and save-as are both
 * allowed. A single selection entry offers the resource under Elements.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
	[SingleInstance( As = new[] { typeof( IResourceView ), typeof( IWebFormsResourceView ) } )]
	public class RichTextObjectResourceView : InteractiveResourceView<RichTextObject>, IWebFormsResourceView
	{
		public override IEnumerable<string> ResourceStyleSheets => RichTextObjectView.StyleSheets;
		public override bool ConsumerViewSupported => true;
		public override string DesignUserControlPath => ResourceControl.ResourceControlPath( "RichTextObjects/RichTextObjectView.ascx" );
		// Interactive mode reuses the design control, so RichTextObjectView tells the modes apart
		// itself through DesiredViewMode.
		public override string InteractiveUserControlPath => DesignUserControlPath;

		protected override ContentPath DefaultIconPath => PortalContent.Images_Sprited_document_svg;

		public bool CanSave => true;
		public bool AllowSaveAs => true;

		public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// Yields exactly one item: Elements category, tied to the resource, with the
				// number 90 and the accelerator key "t".
				yield return new ResourceSelectionItem( this,
					ResourceCategory.Elements,
					ResourceSelectionDisplayTargets.AssociateWithResource,
					90,
					accelerator: "t" );
			}
		}

		public IconName IconName( ResourceProperties resourceProperties )
		{
			return Pelvazo.Web.Core.IconNames.Document;
		}

		public MenuLevel MenuLevel( ResourceProperties resourceProperties )
		{
			return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
		}
	}
}
