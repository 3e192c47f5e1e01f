/*
 * Hosts a client-side control inside a web forms resource control by rendering one wrapper div and
 * giving the client script that element's id. When the resource's view state carries connections,
 * the first one supplies the cube connection and switches the navigation pane to the cube
 * explorer. There are no stylesheets and no control values to populate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Presentation;
using GarmeFen.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    class MvcWrappingResourceControl : InteractiveResourceControl<Resource>
    {
        private HtmlGenericControl _child;

        public override IEnumerable<string> ResourceStyleSheets
        {
            get { yield break; }

        }

        internal override void PopulateControlValues()
        { }

        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // _child is set in CreateChildControls, so child controls must have been created
                // before this descriptor is read.
                var descriptor = new ExtractableScriptControlDescriptor("Pelvazo.Controls.MvcWrappingResourceControl", ClientID);
                descriptor.AddProperty("ElementId", _child.ClientID);
                return descriptor;
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            _child = new HtmlGenericControl("div") { ID = "MvcControlWrapper" };
            _child.Attributes["class"] = "FillHeight";
            _child.Attributes["drag-area"] = string.Empty;
            _child.Attributes["popup-container"] = string.Empty;
            Controls.Add(_child);
        }

        protected override ICubeConnectionInfo CubeConnectionInfo()
        {
            return Connection;
        }

        public override NavigationPaneConfig CreateNavigationPaneConfig()
        {
            var config = base.CreateNavigationPaneConfig();
            // Without a connection the base configuration comes back unchanged.
            if (Connection != null)
            {
                config.CubeExplorerPaneVisible = true;
                config.ActivePane = NavigationPaneView.CubeExplorerPane;
            }
            return config;
        }

        private ICubeConnectionInfo Connection
        {
            get
            {
                // A view state that does not carry connections gives null here, as does an empty
                // connection list.
                var withConnections = ResourceViewState as IHasConnectionsViewState;
                return withConnections?.Connections.FirstOrDefault();
            }
        }
    }
}
