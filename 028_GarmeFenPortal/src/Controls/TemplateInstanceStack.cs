/*
 * Builds a server control that shows a stack of template instance editors with Apply and Cancel
 * buttons, and registers itself as a client script control so the browser can drive them. A lazily
 * created controller, keyed by the state pocket key and client ID, supplies the editors,
 * placeholder IDs, errors and mode flag that both the child controls and the script descriptor
 * read. The controller joins resource save events at init. Child controls are rebuilt at
 * pre-render before the control is registered with the ScriptManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Controls;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls
{
    public class TemplateInstanceStack : BaseControl, IScriptControl, ICanHasStatePocket, IProvidesStatePocketKeys
    {
        TemplateInstanceStackController _controller;
        public TemplateInstanceStackController Controller
        {
            get
            {
                // Built on first access, so every later member reads the same controller and its
                // state pocket data.
                if (_controller == null)
                    _controller = new TemplateInstanceStackController(StatePocket.StatePocketKey, this.ClientID);
                return _controller;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EventManager.Current.ResourceSavedAs += Controller.OnResourceSavedAs;
        }

        protected override void CreateChildControls()
        {
            // In query design panel mode, no editors or buttons are added, although the script
            // descriptor still reports the mode.
            if (Controller.UsingQueryDesignPanel)
                return;
            //display order of editors is reversed so that code is editable before templates that use it.
            Controller.TemplateInstanceEditors.Reverse().ToList().ForEach(
                (editor, i) =>
                    {
                        TemplateInstanceEditorController controller = new TemplateInstanceEditorController(editor.Value);
                        TemplateInstanceEditor control = new TemplateInstanceEditor(editor.Key, controller, Controller.ThemeManager);
                        // After the reversal, index 0 is the last editor in the controller's
                        // sequence; only its template binds placeholders.
                        if (i==0)
                           controller.Template.SubjacentHelper.BindPlaceholders();
                        Controls.Add(control);
                    });


            var controls = new HtmlGenericControl("span");
            controls.Attributes["class"] = "stackButtons";
            Controls.Add(controls);
            

            HtmlButton applyButton = new HtmlButton();
            applyButton.Attributes["class"] = "button applyButton";
            applyButton.InnerText = ControlText.Label_Apply;
            // Returning false keeps the button from posting the form, so applying is left to the
            // client object.
            applyButton.Attributes["onclick"] = this.JavaScriptObjectName() + ".applyChanges();return false;";
            applyButton.Attributes["tabindex"] = "1100";
            controls.Controls.Add(applyButton);
            

            HtmlButton cancelButton = new HtmlButton();
            cancelButton.Attributes["class"] = "button cancelButton";
            cancelButton.InnerText = ControlText.Label_Cancel;
            cancelButton.Attributes["onclick"] = this.JavaScriptObjectName() + ".cancelChanges();return false;";
            cancelButton.Attributes["tabindex"] = "1101";
            controls.Controls.Add(cancelButton);
            
        }

        //now render as a javascript control just so we can instantiate it into an object
        protected override void OnPreRenderWhenRendering(EventArgs e)
        {
            base.OnPreRenderWhenRendering(e);
            // Clearing the flag makes EnsureChildControls run CreateChildControls again, so the
            // rendered editors reflect controller state as it stands at pre-render.
            ChildControlsCreated = false;
            EnsureChildControls();
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }
        protected override void Render(HtmlTextWriter writer)
        {            
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "TemplateInstanceStack");
            if (!Controller.TemplateInstanceEditors.Any())
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.Render(writer); //just to handle the js
            writer.RenderEndTag();
        }

        #region IScriptControl Members

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = new
                EscapedScriptControlDescriptor(typeof(TemplateInstanceStack).FullName, ClientID);
            descriptor.AddProperty("StatePocketKey", StatePocketKey);
            descriptor.AddProperty("BasePlaceholderIds", Controller.BasePlaceholderIds);
            // Reversed the same way as in CreateChildControls, so the client gets editor IDs in
            // display order; each ID is the stack's client ID, an underscore and the editor key.
            descriptor.AddProperty("TemplateInstanceEditorIds", Controller.TemplateInstanceEditors.Reverse().Select(tie => this.ClientID + "_" + tie.Key));
            descriptor.AddProperty("ErrorsToDisplay", Controller.ErrorsToDisplay);
            descriptor.AddProperty("UsingQueryDesignPanel", Controller.UsingQueryDesignPanel);
            yield return descriptor;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            // Yields nothing, so no script files are registered here.
            yield break;
        }

        #endregion
    }
}
