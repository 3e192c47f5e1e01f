/*
 * Registers one shared view for gauge-style resources. Apart from what EmptyResourceView provides,
 * it adds only the GaugeStyle resource type, the theme icon path and an empty icon name.
 */
using System;

using GarmeFen.Core.Resources;
using Autofac;
using Autofac.AttributeExtensions;
using System.Web.UI;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.OptionItemTypes.Gauge;
using GarmeFen.Portal.Controls.UserControls;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
	[SingleInstance( As = [ typeof( IResourceView ), typeof( IWebFormsResourceView ) ])]
	public class GaugeView : EmptyResourceView
	{
		public override Type ResourceType => typeof( GaugeStyle );
		public override ContentPath IconPath( ResourceProperties resourceProperties ) => PortalContent.Controls_UserControls_ResourceControls_Images_IconTheme_svg;

		/// <summary>
		/// No icon name is given, whatever the resource properties.
		/// </summary>
		public override IconName IconName( ResourceProperties resourceProperties ) => null;
	}
}
