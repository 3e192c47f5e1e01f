/*
 * Moves client focus to a control after an AJAX request. AjaxSetFocus stores the target in an
 * AsyncLocal and hooks the page's PreRenderComplete. When the page uses a PelvazoScriptManager,
 * that handler registers a one-time startup script that calls the manager's SetControlFocus with
 * the target's ClientID.
 */
using System;
using System.Threading;
using System.Web.UI;
using GarmeFen.Portal.Pages;

namespace GarmeFen.Portal.Controls
{
	public static class ScriptManagerExtensions
	{
		private static readonly AsyncLocal<Control> FocusTarget = new AsyncLocal<Control>();

		public static void AjaxSetFocus(this ScriptManager scriptManager, Control focusTarget)
		{
			if (!(scriptManager.Page is BasePage page))
				return;
			// Removing the handler before adding it keeps the static handler subscribed only once,
			// however often this is called. A later call only replaces the stored target.
			page.PreRenderComplete -= Page_PreRender;
			page.PreRenderComplete += Page_PreRender;

			FocusTarget.Value = focusTarget;
		}

		private static void Page_PreRender(object sender, EventArgs e)
		{
			if (FocusTarget.Value == null)
				return;

			// Focus is applied only when the page's script manager is a PelvazoScriptManager.
			if (ScriptManager.GetCurrent((Page)sender) is PelvazoScriptManager manager)
				SetControlFocus(manager, FocusTarget.Value);
		}

		private static void SetControlFocus(PelvazoScriptManager scriptManager, Control targetControl)
		{
			targetControl.RunOnceOnLoad($"{scriptManager.JavaScriptObjectName()}.SetControlFocus('{targetControl.ClientID}')");
		}

		/// <summary>
		/// Registers <paramref name="script"/> to run once, when the page's client application has loaded.
		/// </summary>
		internal static void RunOnceOnLoad(this Control control, string script)
		{
			// The new GUID key stops repeated registrations from replacing each other. The handler
			// removes itself, so the script runs only on the first client load and not after later
			// partial postbacks.
			string startupScript =
				$"Sys.Application.add_load(function() {{ {script}; Sys.Application.remove_load(arguments.callee); }});";
			ScriptManager.RegisterStartupScript(control, control.GetType(),
				Guid.NewGuid().ToString(), startupScript, true);
		}
	}
}
