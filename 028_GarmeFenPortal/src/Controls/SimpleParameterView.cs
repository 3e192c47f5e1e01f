/*
 * A web control that registers with the page's ScriptManager during prerender and passes the
 * controller's state-pocket key to its client counterpart as the StatePocketKey property.
 */
using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls.QueryDesigners;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Controls
{
    public class SimpleParameterView : WebControl, IScriptControl
    {
        public SimpleParameterView()
        {
            ControlStyle.CssClass = "SimpleParameterView";
        }

        /// <summary>
        /// This class never sets it; if it is left null, the client receives a null StatePocketKey.
        /// </summary>
        public string ControllerStatePocketKey { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = new ExtractableScriptControlDescriptor(typeof(SimpleParameterView).FullName, ClientID);
            descriptor.AddProperty("StatePocketKey", ControllerStatePocketKey);
            yield return descriptor;
        }

        /// <summary>
        /// Returns no script references, so this control loads no script files of its own for its
        /// client type.
        /// </summary>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            return Array.Empty<ScriptReference>();
        }
    }
}
