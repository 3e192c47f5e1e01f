using System;
using System.Collections.Generic;
using System.Web.UI;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Starts one client-script control in the page: renders its element and a script descriptor of
    /// the client type (ClientType's full name) with Options, serialized as JSON, as the "Options"
    /// property. Used by JavaScriptBootstrapView, the template editor's combo boxes and the
    /// calculation-order combo boxes of the calculated member views.
    /// </summary>
    public class JavaScriptBootstrap : Control, IScriptControl
    {
        public Type ClientType { get; set; }

        public object Options { get; set; }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = new ExtractableScriptControlDescriptor(ClientType.FullName, ClientID);
            descriptor.AddScriptProperty("Options", Options.LegacyToJson());
            yield return descriptor;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        protected override void OnPreRender(EventArgs e)
        {
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();
        }
    }
}
