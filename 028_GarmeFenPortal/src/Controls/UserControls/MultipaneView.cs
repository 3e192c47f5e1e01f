/*
 * Hosts a fixed number of pane slots, up to MaxPanes, and keeps them in step with the page's
 * MultipaneViewController. Each slot is an update panel wrapping a naming panel, which holds at
 * most one paned control. PopulatePanes runs at init and again at prerender. It rebuilds slots
 * whose pane was modified or removed, creates controls for newly occupied slots, and sets
 * visibility and the active CSS class. Close requests from EventManager and from the paned
 * controls go through SaveAndClosePane or DiscardAndClosePane, which update the controller. When
 * the pane collection changed during the request, prerender emits a client PanesChanged event
 * carrying the current panes and the active pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.Pages;
using Pelvazo.Collections;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controls.UserControls
{
    public class MultipaneView : BaseControl, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
    {
        /// <summary>
        /// Set by the pane collection change event during the request and read in OnPreRender to
        /// decide whether the client event script is emitted.
        /// </summary>
        bool _panesChangedThisPostback;
        NavigationPaneController _navigationPaneController;

        protected HtmlGenericControl divPanes;

        /// <summary>
        /// Resolved from this control's state pocket key on each access rather than cached.
        /// </summary>
        MultipaneViewOptionProvider MyOptionProvider
        {
            get { return OptionProviderService.FromStatePocketKey<MultipaneViewOptionProvider>(StatePocket.StatePocketKey); }
        }

        protected override bool RenderTag { get { return true; } }

        /// <summary>
        /// Slot i becomes the update panel "exUP" + i wrapping the naming panel "exW" + i padded to
        /// two digits, so slot 3 gives "exUP3" and "exW03". ContainerControl depends on this exact
        /// nesting and order.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            divPanes.Controls.Clear();
            for (int i = 0; i < MultipaneViewController.MaxPanes; ++i)
            {
                // Conditional mode means the panel refreshes only when an update is explicitly
                // requested, which PopulatePanes does for modified panes.
                var upd = new PelvazoUpdatePanel() { ID = string.Format("exUP{0}", i), UpdateMode = UpdatePanelUpdateMode.Conditional };

                upd.ContentTemplateContainer.Controls.Add(new NamingPanel() { ID = string.Format("exW{0:00}", i) });
                divPanes.Controls.Add(upd);
            }

            _navigationPaneController = new NavigationPaneController { ID = "navigationPaneController" };
            Controls.Add(_navigationPaneController);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            Style[HtmlTextWriterStyle.Height] = "100%";

            // Routes page-wide close and collection-change events to this view.
            EventManager.Current.SaveAndCloseRequested += EventManager_SaveAndClosePane;
            EventManager.Current.DiscardAndCloseRequested += EventManager_DiscardAndClosePane;
            EventManager.Current.CloseAllPanesRequested += EventManager_CloseAllPanes;
            EventManager.Current.CloseOtherPanesRequested += EventManager_CloseOtherPanes;
            EventManager.Current.PortalPaneCollectionChanged += Current_PortalPaneCollectionChanged;
            EventManager.Current.CloseEphemeralPanesRequested += EventManager_CloseEphermeralPanes;

            MyOptionProvider.Bind(this);

            EnsureChildControls();
            // Running here creates pane controls early in the page lifecycle. The second run in
            // OnPreRender picks up changes made by postback handlers.
            PopulatePanes();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            PopulatePanes();

            // The payload is sent only when the collection changed in this request, so unchanged
            // postbacks emit no script.
            if (_panesChangedThisPostback)
            {
                var result = new MultipaneViewServiceResponse()
                {
                    Panes = Controller.Panes.ToArray(),
                    ActivePane = Controller.ActivePane
                };

                string resultString = LegacyWebFormsSerializer.LegacyToJson(result);

                string script = @"Sys.Application.add_init(function () { $(document).trigger('PanesChanged', " + resultString + @"); });";
                BasePage.GetCurrent(Page).RegisterScriptBlock(script);
            }

            // Gathers the content style sheets of the control in each occupied slot, so the page
            // links the styles every visible pane needs.
            var paneStyleSheets = Controller.Panes.Select(pane => GetPanedControl(pane.Slot.Value)).SelectMany(control => control.ContentStyleSheets);
            PortalThemeManager.RegisterStyleSheetLink(PortalThemeManager.ResourceStyleSheetsLinkId, PageKey.Current, paneStyleSheets);
        }

        protected override void OnPreRenderWhenRendering(EventArgs e)
        {
            base.OnPreRenderWhenRendering(e);

            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        void PopulatePanes()
        {
            // The modified set is consumed here. A later call in the same request sees only
            // modifications made after this one.
            List<PortalPane> modifiedPanes = Controller.FetchAndClearModifiedPanes().ToList();

            foreach (var pane in modifiedPanes)
                ContainerControl(pane.Slot.Value).RequestUpdate();

            for (int i = 0; i < MultipaneViewController.MaxPanes; ++i)
            {
                var container = ContainerControl(i);

                var paneForSlot = Controller.Panes.FirstOrDefault(t => t.Slot == i);
                var modifiedPaneForSlot = modifiedPanes.Contains(paneForSlot);

                // An emptied or modified slot has its old control's state pocket cleared
                // recursively and is emptied. A modified pane is then rebuilt below with a fresh
                // control.
                if (paneForSlot == null || modifiedPaneForSlot)
                {
                    foreach (var control in container.Controls.OfType<PanedControl>())
                        StaticStatePocketProvider.GetSafe(control.StatePocketKey).ClearRecursively();

                    container.Controls.Clear();
                }

                if (paneForSlot != null)
                {
                    paneForSlot.TargetControlClientId = container.ClientID;
                    // Controls are created only in empty containers, so an unchanged pane keeps
                    // its existing control across postbacks.
                    if (container.Controls.Count == 0)
                    {
                        // For example, slot 2 gets control ID "exC02".
                        var id = string.Format("exC{0:00}", i);
                        var control = paneForSlot.CreateControlInstance(Page, id);
                        control.ClosePane += PanedControl_Close;

                        container.Controls.Add(control);
                    }
                }

                container.Style[HtmlTextWriterStyle.Display] = paneForSlot == null ? "none" : string.Empty;
                // Only the active pane gets the extra "NewPane" class. Empty slots are hidden
                // through display none.
                container.CssClass = paneForSlot != null && Controller.ActivePane == paneForSlot ? "Pane NewPane" : "Pane";
            }

            // Any modification changes the pane set that the ribbon items depend on, so the option
            // provider is marked to rebuild.
            if (modifiedPanes.Any())
            {
                MyOptionProvider.MarkAsDirty();
            }
        }

        PanedControl GetPanedControl(int i)
        {
            return ContainerControl(i).Controls.OfType<PanedControl>().FirstOrDefault();
        }

        NamingPanel ContainerControl(int i)
        {
            // Slot index i maps to the i-th update panel and to its first content child, as laid
            // out in CreateChildControls.
            return (NamingPanel)((PelvazoUpdatePanel)divPanes.Controls[i]).ContentTemplateContainer.Controls[0];
        }

        /// <summary>
        /// A control that supports saving handles save-and-close itself. Any other control is
        /// closed without saving.
        /// </summary>
        internal void SaveAndClosePane(PortalPane pane)
        {
            var savable = GetPanedControl(pane.Slot.Value) as ICanBeSavedControl;

            if (savable != null)
                savable.RequestSaveAndClose();
            else DiscardAndClosePane(pane);
        }

        /// <summary>
        /// The controller drops the pane first. The slot's control can still be found afterwards
        /// because the container is only cleared on the next PopulatePanes.
        /// </summary>
        internal void DiscardAndClosePane(PortalPane pane)
        {
            Controller.ClosePane(pane);
            GetPanedControl(pane.Slot.Value).InvokePaneClosed();
        }

        static MultipaneViewController Controller { get { return MultipaneViewController.ForPageKey(PageKey.Current); } }

        void PanedControl_Close(object sender, EventArgs e)
        {
            // A closing control whose containing pane is no longer found is ignored.
            PortalPane pane = ((PanedControl)sender).FindContainingPane();
            if (pane != null)
                DiscardAndClosePane(pane);
        }

        internal void EventManager_SaveAndClosePane(object sender, EventArgs e)
        {
            // Acts only when the sender is a PortalPane. Other senders are ignored.
            sender.IfIs<PortalPane>(pane => SaveAndClosePane(pane));
        }

        internal void EventManager_DiscardAndClosePane(object sender, EventArgs e)
        {
            sender.IfIs<PortalPane>(pane => DiscardAndClosePane(pane));
        }

        internal void EventManager_CloseAllPanes(object sender, EventArgs e)
        {
            Controller.Panes.ForEach(DiscardAndClosePane);
        }

        internal void EventManager_CloseOtherPanes(object sender, EventArgs e)
        {
            // Keeps the sending pane, or the active pane when the sender is not a pane, and
            // discards all others.
            var pane = sender as PortalPane ?? Controller.ActivePane;
            Controller.Panes.Where(r => r != pane).ForEach(DiscardAndClosePane);
        }

        internal void EventManager_CloseEphermeralPanes(object sender, EventArgs e)
        {
            var startingPane = sender as PortalPane;
            // The starting pane may be null when the sender is not a PortalPane, and that null is
            // passed on to the controller.
            Controller.OtherEphemeralPanes(startingPane).ForEach(DiscardAndClosePane);
        }

        void Current_PortalPaneCollectionChanged(object sender, EventArgs e)
        {
            _panesChangedThisPostback = true;
        }

        #region IScriptControl Members

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = new EscapedScriptControlDescriptor(typeof(MultipaneView).FullName, this.ClientID);
            // Gives the client script the controller's state pocket key, along with the option
            // provider's client event mappings serialized to JSON.
            descriptor.AddProperty("MultipaneViewControllerStatePocketKey", Controller.StatePocketKey);

            descriptor.AddScriptProperty("RibbonEventMapping", LegacyWebFormsSerializer.LegacyToJson(MyOptionProvider.GetClientEventMappings(this)));

            yield return descriptor;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        #endregion
    }
}
