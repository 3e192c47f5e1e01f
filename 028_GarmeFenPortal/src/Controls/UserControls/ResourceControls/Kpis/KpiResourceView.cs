/*
 * Registers the interactive view for Kpi resources. It supplies the KPI style sheets, the design
 * user control path, an icon, a menu level, and permission for save and save-as. It offers a
 * selection item only while the injected legacy KPI setting is on; otherwise the selection list is
 * empty.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Script.Services;
using Autofac;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Kpis;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis;
using GarmeFen.Core.Settings.New;
using Pelvazo.Attributes;
using GarmeFen.Portal.OptionItemTypes;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis
{
	[SingleInstance( As = [ typeof( IResourceView ), typeof( IWebFormsResourceView ) ])]
	public class KpiResourceView : InteractiveResourceView< Kpi >, IWebFormsResourceView
	{
		/// <summary>
		/// This setting decides whether ResourceSelectionItems yields anything.
		/// </summary>
		private readonly LegacyKpis legacyKpis;

		public KpiResourceView( LegacyKpis legacyKpis )
		{
			this.legacyKpis = legacyKpis;
		}

		public override IEnumerable< string > ResourceStyleSheets => KpiView.StyleSheets;
		public override bool ConsumerViewSupported => true;

		public override string DesignUserControlPath => ResourceControl.ResourceControlPath( "Kpis/KpiView.ascx" );

		protected override ContentPath DefaultIconPath => PortalContent.Images_Sprited_kpi_svg;
		public bool CanSave => true;
		public bool AllowSaveAs => true;

		public override IEnumerable< IResourceSelectionItem > ResourceSelectionItems
		{
			get
			{
				// The check runs each time the list is enumerated, not when the view is built,
				// because the getter is a lazy iterator.
				if( legacyKpis.Value )
				{
					// Puts the single item in the Miscellaneous category and ties it to this
					// resource.
					yield return new ResourceSelectionItem( this, ResourceCategory.Miscellaneous, ResourceSelectionDisplayTargets.AssociateWithResource, 200, null );
				}
			}
		}

		public IconName IconName( ResourceProperties resourceProperties ) => IconNames.Kpi;
		public MenuLevel MenuLevel( ResourceProperties resourceProperties ) => Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
	}
}
