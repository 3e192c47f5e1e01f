/*
 * Renders a simple slicer as a web forms control with a client script component. The slicer
 * controller is created lazily from the state pocket key, so that key must be set before
 * Controller is first read. During pre-render the control gives its client id to the controller
 * and registers itself with the page's ScriptManager, which then asks it for script descriptors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.SimpleSlicers;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    public class WebFormSimpleSlicer : WebControl, IScriptControl
    {
        private SimpleSlicerController _controller;

        public WebFormSimpleSlicer()
        {
            CssClass = "SimpleSlicer";
        }

        public string ControllerStatePocketKey { get; set; }

        public SimpleSlicerController Controller
        {
            get
            {
                // Created once per control instance; changing ControllerStatePocketKey afterwards
                // does not replace it.
                return _controller ?? (_controller = new SimpleSlicerController(ControllerStatePocketKey));
            }
        }

        public bool DisplayEmptyMessage { get; set; }

        public System.Web.UI.Control Control
        {
            get
            {
                return this;
            }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Controller.ClientId = ClientID;
            // ScriptManager.GetCurrent returns null when the page has no ScriptManager, so these
            // calls require one on the page.
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        public static IEnumerable<string> ResourceStyleSheets
        {
            get { yield return "GarmeFen.Portal.Controls.SimpleSlicers.SimpleSlicerResourceStyle.less"; }
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var sscd = new ExtractableScriptControlDescriptor("Pelvazo.WebFormSimpleSlicer", ClientID);
            sscd.AddProperty("StatePocketKey", ControllerStatePocketKey);
            sscd.AddProperty("DisplayEmptyMessage", DisplayEmptyMessage);
            // True when any slicer resource has any available set query whose layers hold at least
            // one set; with no slicer resources it is false.
            sscd.AddProperty("PopulateOnLoad", Controller.SlicerResources
                                                              .Any(s => s.AvailableSetQueries
                                                                         .Values
                                                                         .Any(q => q.Layers
                                                                                    .Sets
                                                                                    .Any())));
            yield return sscd;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }
    }
}
