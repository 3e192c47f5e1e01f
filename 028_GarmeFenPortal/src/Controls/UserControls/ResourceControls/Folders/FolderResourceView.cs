/*
 * Describes how folder resources appear in the web forms portal. It is registered once as both
 * IResourceView and IWebFormsResourceView, offers only the interactive view mode, and allows
 * neither save nor save-as. It supplies the folder icon, the less-frequent menu level, the
 * FolderView style sheets and one selection entry, and it offers no React view.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders
{
	[SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
	public class FolderResourceView : IWebFormsResourceView
	{
		public Type ResourceType => typeof(Folder);

		public IEnumerable<ResourceControlType> AdvertisedViewModes
		{
			get
			{
				yield return ResourceControlType.Interactive;
			}
		}

		public bool CanSave => false;

		public bool AllowSaveAs => false;

		public IEnumerable<string> ResourceStyleSheets => FolderView.StyleSheets;

		public IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// A single selection entry in the Miscellaneous category, tied to the resource,
				// with sort order 200.
				yield return new ResourceSelectionItem(
					this,
					ResourceCategory.Miscellaneous,
					ResourceSelectionDisplayTargets.AssociateWithResource,
					sortOrder: 200);
			}
		}

		public ContentPath IconPath(ResourceProperties resourceProperties) => WebCoreContent.Images_Sprited_folder_new_svg;

		public IconName IconName(ResourceProperties resourceProperties) => IconNames.Folder;

		public string ThemePreviewThumbnailUrl(Guid themeId) => null;

		public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;

		public bool ConsumerViewSupported => true;

		public bool HasReactView => false;

		public string DesignUserControlPath => "~/Controls/UserControls/ResourceControls/Folders/FolderView.ascx";

		// Interactive mode reuses the design control path, so changing DesignUserControlPath
		// changes both modes.
		public string InteractiveUserControlPath => DesignUserControlPath;
	}
}
