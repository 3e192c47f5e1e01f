using System.Web.UI;
using System.Web.UI.WebControls;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// The strip of pane tabs on the portal body (declared in the body's markup); its tabs are filled on the client.
	/// </summary>
	public class PortalTabStrip : WebControl
	{
		public PortalTabStrip() : base(HtmlTextWriterTag.Div)
		{
			CssClass = "PortalTabStrip";
		}
	}
}
