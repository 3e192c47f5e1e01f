using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Partial-rendering helpers for the portal's controls: whether a control renders in this
    /// request, asking for it to be re-rendered, and the client object that scripts reach it by.
    /// </summary>
    public static class ControlUpdateExtensions
    {
        /// <summary>
        /// Asks for the control to be re-rendered on a partial postback: updates the nearest
        /// update panel holding it (itself included).
        /// </summary>
        public static void RequestUpdate(this Control control)
        {
            for (var current = control; current != null; current = current.Parent)
            {
                if (current is PelvazoUpdatePanel panel)
                {
                    panel.AttemptUpdate();
                    return;
                }
            }
        }

        /// <summary>
        /// True when the control is rendered in this request: it is visible and either the request
        /// is a full postback or an update panel holding it is being updated.
        /// </summary>
        public static bool CheckWillBeRendered(this Control control)
        {
            if (!control.Visible)
                return false;

            var scriptManager = control.Page == null ? null : ScriptManager.GetCurrent(control.Page);
            if (scriptManager == null || !scriptManager.IsInAsyncPostBack)
                return true;

            for (var current = control; current != null; current = current.Parent)
            {
                if (current is UpdatePanel panel && (panel.UpdateMode == UpdatePanelUpdateMode.Always || (panel is PelvazoUpdatePanel pelvazoPanel && pelvazoPanel.RequiresUpdate)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Client-side expression of the control's script component (registered under its
        /// ClientID).
        /// </summary>
        public static string JavaScriptObjectName(this Control control)
        {
            return "$find('" + control.ClientID + "')";
        }

        /// <summary>
        /// Calls a method of the control's script component once the page has loaded (the
        /// component exists only then): <paramref name="methodCall"/> is the call, e.g.
        /// "_populate(...);".
        /// </summary>
        public static void CallClientMethod(this Control control, string methodCall)
        {
            control.RunOnceOnLoad($"{control.JavaScriptObjectName()}.{methodCall}");
        }
    }
}
