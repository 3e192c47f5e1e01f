/*
 * Builds the ribbon options for the image view. Its state comes from ControlStatePocket: the
 * desired view mode, and a resource reference whose writable image blob is checked for design
 * rights. Only interactive mode yields anything, namely the Home tab. That tab gets a
 * client-handled Upload button when the current user may design the image, and
 * GetClientEventMappings binds the control's uploadClick event to the same Upload option type. No
 * postback or controller actions are offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.OptionItemTypes;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ImageBlobs
{
	[Serializable]
	public class ImageViewOptionProvider : ControlOptionProvider<ImageView>
	{
		public ImageViewOptionProvider() { }

		protected ImageViewOptionProvider(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		internal ResourceControlType DesiredViewMode => (ResourceControlType)ControlStatePocket["DesiredViewMode"];

		private ImageBlob ResourceInstance => (ImageBlob)((IResourceReference)ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey]).ResourceForWrite;

		protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ImageView control)
		{
            yield break;
        }

		protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
		{
            yield break;
		}


		protected override IEnumerable<PelvazoOptionItemBase> GetItems() => RibbonTabHome();

		private IEnumerable<PelvazoOptionItemBase> RibbonTabHome()
		{
			// Any other view mode yields no tabs at all, not even an empty Home tab.
			if (DesiredViewMode != ResourceControlType.Interactive)
			{
				yield break;
			}

			var result = OptionItemTypes.Tabs.Home.CreateOptionItem();

			// Without design rights the Home tab is still returned, just without the Upload item.
			if (SecurityService.CanDesignType(ResourceInstance, User.CurrentUser))
			{
				var upload = new RibbonItem(EventHandlerLocation.Client)
				{
					Name = typeof(OptionItemTypes.Home.Upload),
					Text = FolderText.Label_Upload,
					ToolTip = ImageViewText.ToolTip_UploadImage,
					Group = UserControlText.Group_FolderActions,
					ImageContentPath = WebCoreContent.Images_Upload_svg,
					SortOrder = 30
				};
				result.Items.Add(upload);
			}

			yield return result;
		}

		public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
		{
			// The base mappings are kept, and one more is appended that pairs the uploadClick
			// event with the Upload option type used as the ribbon item's Name.
			return base.GetClientEventMappings(control).Append(new[]
			{
				new ClientEventMapping(control, "uploadClick", typeof(OptionItemTypes.Home.Upload)),
			});
		}
	}
}
