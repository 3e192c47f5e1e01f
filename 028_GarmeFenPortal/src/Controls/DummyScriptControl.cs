using System;
using System.Collections.Generic;
using System.Web.UI;

namespace GarmeFen.Portal.Controls;

/// <summary>
/// This control is just a dummy.  It doesn't do anything other then allow us to add scripts to the page.  Register
/// this with the script manager, then when its PreRender event is fired, add your script descriptors & references.
/// </summary>
public class DummyScriptControl : Control, IScriptControl
{
    /// <summary>
    /// Both delegates must be set before PreRender's script registration, or the script manager's
    /// calls to GetScriptDescriptors and GetScriptReferences throw.
    /// </summary>
    public RealScriptDescriptors RealScriptDescriptors { get; set; }
    public RealScriptReferences RealScriptReferences { get; set; }
    public bool RenderTag { get; set; }

    #region IScriptControl Members

    public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
    {
        return RealScriptDescriptors();
    }

    public IEnumerable<ScriptReference> GetScriptReferences()
    {
        return RealScriptReferences();
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
        ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
    }

    /// <summary>
    /// With RenderTag on, an empty anchor is written so the client object has an element with this
    /// ClientID to bind to.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        if (RenderTag)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.RenderEndTag();
        }
    }

    #endregion IScriptControl Members
}
