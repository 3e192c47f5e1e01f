/*
 * Provides the image-blob resource view and the shared base it is built on. The base class reuses
 * ImageView's style sheets and sends both design and interactive rendering to the same
 * ImageBlobs/ImageView.ascx control. It also reports consumer-view support, allows save and
 * save-as, and supplies a fixed image icon and a less-frequent menu level. The concrete
 * ImageResourceView is registered as a single instance under both view interfaces. It offers one
 * selection item in the Elements category.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public abstract class ImageResourceViewBase<T> : InteractiveResourceView<T>, IResourceView where T : ImageBlob
	{
		protected ImageResourceViewBase()
		{
		}
		
		public override IEnumerable<string> ResourceStyleSheets
		{
			get
			{
				return ImageView.StyleSheets;
			}
		}
		
		public override bool ConsumerViewSupported
		{
			get
			{
				return true;
			}
		}
		
		public override string DesignUserControlPath
		{
			get
			{
				return ResourceControl.ResourceControlPath("ImageBlobs/ImageView.ascx");
			}
		}
		
		public override string InteractiveUserControlPath
		{
			get
			{
				// Both modes use one control, which switches between design and interaction by
				// itself.
				return DesignUserControlPath;
			}
		}
		
		protected override ContentPath DefaultIconPath
		{
			get
			{
				return PortalContent.Images_Sprited_image_svg;
			}
		}
		
		public bool CanSave
		{
			get
			{
				return true;
			}
		}
		
		public bool AllowSaveAs
		{
			get
			{
				return true;
			}
		}
		
		public IconName IconName(ResourceProperties resourceProperties)
		{
			return Pelvazo.Web.Core.IconNames.Image;
		}
		
		public MenuLevel MenuLevel(ResourceProperties resourceProperties)
		{
			return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
		}
	}

	/// <summary>
	/// Autofac creates this view once and returns that one instance for both IResourceView and
	/// IWebFormsResourceView.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
	public class ImageResourceView : ImageResourceViewBase<ImageBlob>, IWebFormsResourceView
	{
		public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// The NewResource target is added only when the current browser supports upload;
				// otherwise only AssociateWithResource is offered.
				yield return new ResourceSelectionItem(this, ResourceCategory.Elements, UserAgent.Current.Supports(BrowserFeatures.Upload) ? ResourceSelectionDisplayTargets.AssociateWithResource | ResourceSelectionDisplayTargets.NewResource : ResourceSelectionDisplayTargets.AssociateWithResource,
					200);
			}
		}
	}
}
