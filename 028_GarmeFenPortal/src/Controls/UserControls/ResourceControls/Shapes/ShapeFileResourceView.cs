/*
 * Describes shape files to the portal as one shared resource view. It offers only design mode,
 * allows save and save-as, and has no consumer view, React view, style sheets or theme thumbnail.
 * It gives a fixed icon and icon name, the Frequent menu level, and one selection entry under
 * Configuration.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Shapes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes
{
	[SingleInstance( As = new[] { typeof( IResourceView ) } )]
	public class ShapeFileResourceView : IResourceView
	{
		public Type ResourceType => typeof( ShapeFile );

		// Design is the only advertised mode, which matches ConsumerViewSupported being false.
		public IEnumerable<ResourceControlType> AdvertisedViewModes => new[] { ResourceControlType.Design };

		public bool CanSave => true;
		public bool AllowSaveAs => true;

		public IEnumerable<string> ResourceStyleSheets => Array.Empty<string>();
		public ContentPath IconPath( ResourceProperties resourceProperties ) => PortalContent.Controls_UserControls_ResourceControls_Shapes_IconShape_svg;
		public IconName IconName( ResourceProperties resourceProperties ) => Pelvazo.Web.Core.IconNames.Puzzle;
		// Returns null for every theme id.
		public string ThemePreviewThumbnailUrl( Guid themeId ) => null;
		public MenuLevel MenuLevel( ResourceProperties resourceProperties ) => Pelvazo.Web.Core.Resources.MenuLevel.Frequent;

		public IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// Yields exactly one item: Configuration category, tied to the resource, with the
				// number 200 and no accelerator.
				yield return new ResourceSelectionItem( this,
					ResourceCategory.Configuration,
					ResourceSelectionDisplayTargets.AssociateWithResource,
					200 );
			}
		}

		public bool ConsumerViewSupported => false;
		public bool HasReactView => false;
	}
}
