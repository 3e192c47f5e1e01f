/*
 * Web Forms control for editing a configured cube. OnInitSafe must run first, because it fetches
 * the state-pocket controller that every later step relies on. The script descriptor sends the
 * cube root, the perspectives and the display texts to the client. The client writes its edited
 * perspectives back as JSON into a hidden field. UpdateResource parses that JSON and passes it to
 * the controller.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Resources.CubeConfiguration;
using Pelvazo.Query;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration
{
    public class CubeConfigurationView : InteractiveResourceControl<ConfiguredCube>
    {
        private CubeConfigurationController _controller;

        /// <summary>
        /// Static so that CubeConfigurationResourceView can report the same style sheets without
        /// creating an instance of this control.
        /// </summary>
        public static IEnumerable<string> StyleSheets => Array.Empty<string>();
        public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            // Stores the controller from the state pocket in _controller. UpdateResource,
            // ConnectionChanged and ScriptControlDescriptor all dereference it, so they depend on
            // this running first.
            FakeInjection.ForStatePocket(StatePocketKey).With<CubeConfigurationController>(controller => _controller = controller);
        }

        /// <summary>
        /// Left empty. The editor's values reach the client through ScriptControlDescriptor.
        /// </summary>
        internal override void PopulateControlValues()
        {

        }

        public override void UpdateResource()
        {
            // The hidden field carries the client's perspective edits as JSON. When parsing yields
            // null, the controller is not called and its state is left as it was.
            var state = LegacyWebFormsSerializer.LegacyParseJson<ClientState>(perspectivesJson.Value);
            
            if (state != null)
            {
                _controller.UpdateState(state);
            }
        }

        internal override void ConnectionChanged()
        {
            // Makes sure the perspectives exist for the new connection before the update is
            // requested, so the re-rendered descriptor has perspectives to send.
            _controller.EnsurePerspectivesPopulated();
            this.RequestUpdate();
        }
        
        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                var descriptor = new ExtractableScriptControlDescriptor(typeof(CubeConfigurationView).FullName, ClientID);
                // When there is no connection, CubeRoot is sent as null and GetCubeRoot is not
                // called.
                descriptor.AddProperty("CubeRoot", ResourceInstance.Connection == null ? null : _controller.GetCubeRoot());
                descriptor.AddProperty("Perspectives", _controller.BuildClientPerspectives());
                descriptor.AddProperty("DefaultPerspectiveId", ResourceInstance.DefaultPerspectiveId);
                descriptor.AddProperty("DateDimensionKeyFormat", ResourceInstance.DateDimensionKeyFormat);
                
                // Text for this element should not be configurable
                descriptor.AddProperty("DateDimensionKeyFormatTooltip", CubeConfigurationViewText.Tooltip_DateDimensionKeyFormat);

                descriptor.AddProperty("RemovePerspectivePopupTitle", CubeConfigurationViewText.Label_RemovePerspective);
                descriptor.AddProperty("RemovePerspectivePopupText", CubeConfigurationViewText.Label_RemovePerspectiveConfirmation);
                descriptor.AddProperty("DefaultMarker", CubeConfigurationViewText.Label_DefaultMarker);
                
                return descriptor;
            }
        }

        /// <summary>
        /// Protected fields that the ascx markup binds to its controls. perspectivesJson is the
        /// hidden input that UpdateResource reads.
        /// </summary>
        protected HtmlInputHidden perspectivesJson;
        protected HtmlGenericControl advancedOptions;
    }
}
