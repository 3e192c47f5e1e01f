/*
 * Hosts a client-side standalone control inside a paned WebForms control and wires its ribbon
 * commands to the browser. During OnInit the view stores the contained control's view state in its
 * state pocket, and the option provider bound next reads that state to decide whether the Refresh
 * and Save ribbon items appear. Both items are handled on the client, so the provider declares no
 * postback or controller actions. At prerender the view registers with the ScriptManager, whose
 * descriptor carries the ribbon item ids, a default navigation pane config and the mapping from
 * ribbon events to the onRefreshClick and onSaveClick client functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.OptionItemTypes.Home.Options;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;

namespace GarmeFen.Portal.Controls
{
    [Serializable]
    internal class JavaScriptBootstrapOptionProvider : ControlOptionProvider<JavaScriptBootstrapView>
    {
        public JavaScriptBootstrapOptionProvider()
        {
            
        }

        protected JavaScriptBootstrapOptionProvider(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            
        }

        /// <summary>
        /// Reads the view state that JavaScriptBootstrapView.OnInit stores under ViewStateKey;
        /// RibbonOptions depends on it.
        /// </summary>
        StandaloneControlViewState ViewState { get { return ControlStatePocket[JavaScriptBootstrapView.StatePocketKeys.ViewStateKey] as StandaloneControlViewState; } }

        /// <summary>
        /// Each mapping ties a client function to the event name of one ribbon item type on this
        /// control, so the Refresh item's event reaches onRefreshClick.
        /// </summary>
        public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
        {
            yield return new ClientEventMapping(control, "onRefreshClick", typeof(Refresh));
            yield return new ClientEventMapping(control, "onSaveClick", typeof(Save));
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(JavaScriptBootstrapView control)
        {
            yield break;
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // Yields only the Home tab from RibbonOptions; the Union with an empty sequence adds
            // nothing.
            return Enumerable.Empty<PelvazoOptionItemBase>().Union(RibbonOptions());
        }

        IEnumerable<PelvazoOptionItemBase> RibbonOptions()
        {
            // The Home tab is yielded even when neither flag adds an item, so it can be empty.
            var tab = Portal.OptionItemTypes.Tabs.Home.CreateOptionItem();

            // Refresh appears only when the contained control's view state reports it refreshable.
            if (ViewState.IsRefreshable)
            {
                var refresh = new RibbonItem(EventHandlerLocation.Client)
                {
                    Name = typeof (Refresh),
                    Text = UserControls.UserControlText.Label_RefreshData,
                    ImageContentPath = PortalContent.Pages_Images_Refresh_svg,
                    SortOrder = 2,
                    Group = UserControls.UserControlText.Group_Options,
                    Enabled = true,
                    Shortcuts = { "ctrl+r"},
                    IconName = IconNames.Refresh
                };

                tab.Items.Add(refresh);
            }

            // Save appears only when the view state allows saving and, unlike Refresh, is also
            // shown in quick access.
            if (ViewState.CanBeSaved)
            {
                var save = new RibbonItem(EventHandlerLocation.Client)
                {
                    Name = typeof (Save),
                    Text = ControlText.Label_Save,
                    IconClass = PortalContent.Pages_Images_Save_svg.CssClass(),
                    SortOrder = 3,
                    Group = UserControls.UserControlText.Group_Options,
                    Enabled = true,
                    DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess,
                    Shortcuts = { "ctrl+s"},
                    IconName = IconNames.Save
                };

                tab.Items.Add(save);
            }

            yield return tab;
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }
    }
    
    public class JavaScriptBootstrapView : PanedControl, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl
    {
        JavaScriptBootstrapOptionProvider MyOptionProvider { get { return OptionProviderService.FromStatePocketKey<JavaScriptBootstrapOptionProvider>(StatePocket.StatePocketKey); } }
        
        /// <summary>
        /// Holds only the Refresh option id and is passed to the client as RibbonItems; Save is not
        /// included.
        /// </summary>
        static readonly object _ribbonItems = new[]
        {
            PelvazoOptionItemBase.OptionId<Portal.OptionItemTypes.Home.Options.Refresh>()
        };

        public JavaScriptBootstrapView(ClientStandaloneControl control)
        {
            ContainedControl = control;
        }

        ClientStandaloneControl ContainedControl { get; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // This is stored before the provider is bound, so the provider's ViewState lookup can
            // find it.
            StatePocket[StatePocketKeys.ViewStateKey] = ContainedControl.ViewState;

            ContainedControl.StatePocketKey = StatePocketKey;
            MyOptionProvider.Bind(this);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // The bootstrap gets the contained control's type as ClientType and the control itself
            // as its options.
            Controls.Add(CreateJavaScriptBootstrap());
        }

        JavaScriptBootstrap CreateJavaScriptBootstrap()
        {
            return new JavaScriptBootstrap
            {
                ClientType = ContainedControl.GetType(),
                Options = ContainedControl 
            };
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Registering the control and its descriptors makes the ScriptManager call
            // GetScriptDescriptors and GetScriptReferences later in the page cycle.
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
            base.OnPreRender(e);
        }
        
        protected override void Render(HtmlTextWriter writer)
        {
            // The wrapper div carries the client id that the script descriptor is created for.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "JavaScriptBootstrapView");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            base.Render(writer);

            writer.RenderEndTag();
        }

        public override IEnumerable<IStyleSheet> ContentStyleSheets => Array.Empty<IStyleSheet>();

        protected override Type PreferredRibbonTab { get { return typeof (Portal.OptionItemTypes.Tabs.Home); } }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            const string RibbonItems = nameof(RibbonItems);

            var toReturn = new ExtractableScriptControlDescriptor(typeof(JavaScriptBootstrapView).FullName, ClientID);
            toReturn.AddProperty(RibbonItems, _ribbonItems);
            toReturn.AddProperty("NavigationPaneConfig", NavigationPaneConfig.Default);
            // Added as a script property rather than a plain property, so the LegacyToJson text
            // reaches the client as a script value.
            toReturn.AddScriptProperty("RibbonEventMapping",
                MyOptionProvider.GetClientEventMappings(this).LegacyToJson());

            yield return toReturn;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            return Array.Empty<ScriptReference>();
        }

        internal static class StatePocketKeys
        {
            internal const string ViewStateKey = "StandaloneControlViewState";
        }
    }

    [UsedInTypeScript]
    public class NavigationPaneConfig
    {
        private NavigationPaneView _activePane;
        
        NavigationPaneConfig()
        {
        }

        NavigationPaneConfig(string paneIdentifier) : this()
        {
            PaneIdentifier = paneIdentifier;
        }

        public bool TemplateExplorerPaneVisible { get; set; }
        public bool CubeExplorerPaneVisible { get; set; }
        public Guid DataSourceId { get; set; }
        public string ContextViewStateKey { get; set; }
        public string DatabaseName { get; set; }
        public string CubeId { get; set; }
        /// <summary>
        /// The getter falls back to ResourceExplorerPane when the stored pane is the cube or
        /// template explorer and that pane is hidden; the setter stores the value unchanged. With
        /// both flags false, setting CubeExplorerPane reads back as ResourceExplorerPane.
        /// </summary>
        public NavigationPaneView ActivePane
        {
            get
            {
                if (_activePane == NavigationPaneView.CubeExplorerPane && !CubeExplorerPaneVisible)
                {
                    return NavigationPaneView.ResourceExplorerPane;
                }
                if (_activePane == NavigationPaneView.TemplateExplorerPane && !TemplateExplorerPaneVisible)
                {
                    return NavigationPaneView.ResourceExplorerPane;
                }
                return _activePane;
            }
            set
            {
                _activePane = value;
            }
        }
        /// <summary>
        /// Each access returns a new instance, so callers may change it without affecting anyone
        /// else.
        /// </summary>
        public static NavigationPaneConfig Default { get { return new NavigationPaneConfig(); } }

        public static NavigationPaneConfig ResourceExplorer
        {
            get
            {
                return new NavigationPaneConfig {ActivePane = NavigationPaneView.ResourceExplorerPane};
            }
        }

        /// <summary>
        /// Resources that can show the query designer get both explorer panes visible and keep the
        /// default active pane; all others are set to the resource explorer.
        /// </summary>
        public static NavigationPaneConfig ForResource(Resource resource, string paneIdentifier)
        {
            var toReturn = new NavigationPaneConfig(paneIdentifier);
            if (CanDisplayQueryDesigner(resource))
            {
                toReturn.TemplateExplorerPaneVisible = toReturn.CubeExplorerPaneVisible = true;
            }
            else
            {
                toReturn.ActivePane = NavigationPaneView.ResourceExplorerPane;
            }
            return toReturn;
        }

        /// <summary>
        /// Requires both that the resource holds query parts and that the current user may design
        /// its type.
        /// </summary>
        internal static bool CanDisplayQueryDesigner(Resource resource)
        {
            return resource is IQueryPartContainer && (SecurityService.CanDesignType(resource, User.CurrentUser));
        }
        public string PaneIdentifier { get; set; }
        public System.Collections.Generic.IList<string> MeasureGroupNames { get; set; }
    }
}
