/*
 * Server-side control for viewing an Import resource. On init it obtains the initial connection
 * factory and binds the ribbon option provider. It initializes the ImportController on first load
 * only. When the descriptor is built, it hands the client script the state pocket key, ribbon ids,
 * navigation config, default connection, view-state key, parent id and ribbon event mapping. The
 * controller and the option provider are both looked up by the same state pocket key that the
 * client later sends to the web service.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ModalPopups.SetConnection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Modules;
using Pelvazo.UI.OptionItems;
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class ImportView : InteractiveResourceControl<Import>
    {
        /// <summary>
        /// Static so ImportResourceView can read it without a control instance; both style sheet
        /// lists here are empty.
        /// </summary>
        public static IEnumerable<string> StyleSheets
        {
            get
            {
                return Array.Empty<string>();
            }
        }

        public override IEnumerable<string> ResourceStyleSheets
        {
            get
            {
                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// Created on first access and reused for the rest of this control's life.
        /// </summary>
        public ImportController Controller
        {
            get
            {
                return _controller ?? (_controller = new ImportController(StatePocket.StatePocketKey));
            }
        }

        public override bool CanBeSetAsHomepage
        {
            get { return false; }
        }

        public override bool CanBeSetAsFavorite
        {
            get { return false; }
        }

        /// <summary>
        /// Empty override: a deleted import triggers no action in this control.
        /// </summary>
        protected override void HandleDeletedResource() { }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            // The factory arrives through a callback; ScriptControlDescriptor reads
            // _connectionFactory.Default, so this must run before the descriptor is built.
            GarmeFen.Portal.Modules.FakeInjection.Construct.With<InitialConnectionFactory>(connectionFactory => _connectionFactory = connectionFactory);
            MyOptionProvider.Bind(this);

            // Initialize runs only when FirstTimeLoaded is set, not on later loads.
            if (FirstTimeLoaded)
            {
                Controller.Initialize();
            }
        }
        
        private ImportOptionProvider MyOptionProvider
        {
            get
            {
                return OptionProviderService.FromStatePocketKey<ImportOptionProvider>(StatePocket.StatePocketKey);
            }
        }
        
        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // Now we need to setup our client control
                var descriptor = new ExtractableScriptControlDescriptor(typeof(ImportView).FullName, ClientID);
                descriptor.AddProperty("StatePocketKey", StatePocket.StatePocketKey);
                // We need to render a ribbon for the client to consume, we send a list of item ids, the client will handle requesting the rest of the data
                descriptor.AddProperty("RibbonItems", _ribbonItems);
                descriptor.AddProperty("NavigationPaneConfig", NavigationPaneConfig.Default);
                descriptor.AddProperty("InitialConnection", _connectionFactory.Default);
                descriptor.AddProperty("ViewStateKey", _controller.ViewStateKey.Value);
                descriptor.AddProperty("ParentId", ResourceInstance.Parent.Id);
                descriptor.AddScriptProperty("RibbonEventMapping", MyOptionProvider.GetClientEventMappings(this).LegacyToJson());
                return descriptor;
            }
        }
        
        /// <summary>
        /// Static and built once, so every ImportView sends the same three ribbon option ids.
        /// </summary>
        private static readonly object _ribbonItems = new
        {
            Refresh = PelvazoOptionItemBase.OptionId<OptionItemTypes.Home.Options.Refresh>(),
            ShowFormattedMembers = PelvazoOptionItemBase.OptionId<OptionItemTypes.Home.Options.ShowFormattedMembers>(),
            RemoveMissingFormattedMembers = PelvazoOptionItemBase.OptionId<OptionItemTypes.Home.Options.RemoveMissingFormattedMembers>()
        };
        
        private ImportController _controller;

        private InitialConnectionFactory _connectionFactory;
        internal override void PopulateControlValues() { }


    }
}
