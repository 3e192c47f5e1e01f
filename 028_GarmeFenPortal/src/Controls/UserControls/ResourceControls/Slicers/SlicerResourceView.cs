/*
 * Registers the slicer resource view as one shared instance exposed both as IResourceView and as
 * IWebFormsResourceView. Design and interactive modes load the same SlicerView.ascx control and
 * share its stylesheet list. Slicers are offered in resource selection only while the
 * LegacySlicers setting is on.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Resources.Slicers;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers
{
	[SingleInstance(As = new[] {typeof (IResourceView), typeof (IWebFormsResourceView)})]
	public class SlicerResourceView : InteractiveResourceView<Slicer>, IWebFormsResourceView
	{
		private readonly LegacySlicers _legacySlicers;

		public SlicerResourceView( LegacySlicers legacySlicers )
		{
			_legacySlicers = legacySlicers;
		}

		public override IEnumerable<string> ResourceStyleSheets => SlicerView.StyleSheets;

		public override string DesignUserControlPath => ResourceControl.ResourceControlPath("Slicers/SlicerView.ascx");

		// Interactive mode reuses the design control path, so a single control handles both modes.
		public override string InteractiveUserControlPath => DesignUserControlPath;

		protected override ContentPath DefaultIconPath => PortalContent.Controls_UserControls_ResourceControls_Slicers_IconSlicer_svg;

		public bool CanSave => true;

		public bool AllowSaveAs => true;

		public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// When LegacySlicers is off, nothing is yielded and slicers do not appear under
				// Elements in any selection target.
				if (_legacySlicers.Value)
				{
					yield return new ResourceSelectionItem( this, ResourceCategory.Elements, ResourceSelectionDisplayTargets.All );
				}
			}
		}

		public IconName IconName( ResourceProperties resourceProperties ) => Pelvazo.Web.Core.IconNames.Filter;

		public MenuLevel MenuLevel( ResourceProperties resourceProperties ) => Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
	}
}
