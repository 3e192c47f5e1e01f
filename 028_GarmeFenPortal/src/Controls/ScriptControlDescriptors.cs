using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Script control descriptor the portal's controls hand out; its script can be collected by
    /// the page or by an MVC wrapper alike (no members beyond the ASP.NET descriptor's).
    /// </summary>
    public class ExtractableScriptControlDescriptor : ScriptControlDescriptor
    {
        public ExtractableScriptControlDescriptor(string type, string elementID) : base(type, elementID)
        {
        }
    }

    /// <summary>
    /// Descriptor whose script is safe to write inside an HTML script block: "&lt;/" in property
    /// values is written as "&lt;\/" so a value can't close the block.
    /// </summary>
    public class EscapedScriptControlDescriptor : ScriptControlDescriptor
    {
        public EscapedScriptControlDescriptor(string type, string elementID) : base(type, elementID)
        {
        }

        protected override string GetScript() => base.GetScript().Replace("</", "<\\/");
    }
}
