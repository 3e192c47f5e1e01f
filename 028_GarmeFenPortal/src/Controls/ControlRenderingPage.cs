/*
 * Bare page that holds a head control and turns off event validation. After rendering, it reports
 * render completion to the event manager.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace GarmeFen.Portal.Controls;

internal class ControlRenderingPage : Page
{
	public override bool EnableEventValidation
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public ControlRenderingPage()
	{
		Controls.Add(new HtmlHead());
	}

	protected override void Render(HtmlTextWriter writer)
	{
		base.Render(writer);
		EventManager.Current.InvokePageRenderComplete(this);
	}
}
