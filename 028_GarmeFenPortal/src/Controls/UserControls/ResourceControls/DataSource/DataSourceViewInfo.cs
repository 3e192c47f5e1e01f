/*
 * Registers, as a single shared IResourceView, the view description for OlapDataSource resources:
 * design mode only, save and save-as allowed, no style sheets, and no consumer or React view.
 * Icons are fixed whatever the resource properties, and the resource appears in selection lists
 * only while ResourceSwitch.CreateLegacyCubeServers is enabled.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource
{
	[SingleInstance(As = new[] { typeof(IResourceView) })]
	public class DataSourceViewInfo : IResourceView
	{
		public Type ResourceType => typeof(OlapDataSource);
		public IEnumerable<ResourceControlType> AdvertisedViewModes => new[] { ResourceControlType.Design };
		public bool CanSave => true;
		public bool AllowSaveAs => true;

		public IEnumerable<string> ResourceStyleSheets => Array.Empty<string>();

		public IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// As an iterator, this reads the switch each time the property is enumerated, so a
				// change takes effect on the next enumeration.
				if (ResourceSwitch.CreateLegacyCubeServers.Enabled)
				{
					yield return new ResourceSelectionItem(
						this,
						ResourceCategory.Configuration,
						ResourceSelectionDisplayTargets.AssociateWithResource | ResourceSelectionDisplayTargets.Ribbon,
						200);
				}
			}
		}

		public ContentPath IconPath(ResourceProperties resourceProperties)
		{
			return PortalContent.Controls_UserControls_ResourceControls_Images_IconDataSource_svg;
		}

		public IconName IconName(ResourceProperties resourceProperties)
		{
			return Pelvazo.Web.Core.IconNames.Cube;
		}

		public string ThemePreviewThumbnailUrl(Guid themeId)
		{
			// No theme preview thumbnail exists for any theme id.
			return null;
		}

		public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.Model;

		public bool ConsumerViewSupported => false;
		public bool HasReactView => false;
	}
}
