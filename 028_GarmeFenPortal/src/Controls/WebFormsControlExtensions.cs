using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Pages;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Control helpers the Web Forms resource controls call (written from InteractiveResourceControl's calls).
    /// </summary>
    public static class WebFormsControlExtensions
    {
        /// <summary>The control's parents, nearest first, up to the page.</summary>
        public static IEnumerable<Control> Parents(this Control control)
        {
            for (var parent = control.Parent; parent != null; parent = parent.Parent)
            {
                yield return parent;
            }
        }

        /// <summary>The nearest parent of the given type (the scorecard rows' table row), or null.</summary>
        public static Control FindFirstAncestor(this Control control, System.Type type)
        {
            return control.Parents().FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// The child element with this id, or a new one (tag and CSS class given) inserted at <paramref name="index"/>
        /// (appended when no index is given).
        /// </summary>
        public static HtmlGenericControl FindOrAddAt(this Control control, string id, string tagName, string cssClass, int index = -1)
        {
            var existing = control.Controls.OfType<HtmlGenericControl>().FirstOrDefault(c => c.ID == id);
            if (existing != null)
            {
                return existing;
            }
            var element = new HtmlGenericControl(tagName) { ID = id };
            element.Attributes["class"] = cssClass;
            if (index < 0 || index > control.Controls.Count)
            {
                control.Controls.Add(element);
            }
            else
            {
                control.Controls.AddAt(index, element);
            }
            return element;
        }

        /// <summary>
        /// Triggers a jQuery event on the control's client element once the page has initialised, with the arguments
        /// as JSON (the way MultipaneView sends PanesChanged).
        /// </summary>
        public static void ClientSideTriggerOnControl(this Control control, string eventName, params object[] arguments)
        {
            string args = LegacyWebFormsSerializer.LegacyToJson(arguments);
            string script = $"Sys.Application.add_init(function () {{ $('#{HttpUtility.JavaScriptStringEncode(control.ClientID)}').trigger('{HttpUtility.JavaScriptStringEncode(eventName)}', {args}); }});";
            BasePage.GetCurrent(control.Page).RegisterScriptBlock(script);
        }
    }
}
