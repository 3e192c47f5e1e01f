/*
 * Drives a web user control that shows a scorecard resource as a DevExpress tree list and lets a
 * designer edit it: adding and deleting groups, setting weights, rollup types, status icons,
 * drill-through links, column captions and grid colours. Per-view state such as drop targets, the
 * group counter, selected ids and the item being edited lives in StatePocket under fixed keys,
 * while a ScorecardController built from StatePocketKey holds the focused item and cube
 * connection. Client actions arrive as JSON in ActionField and are dispatched by
 * ActionTrigger_Click; ribbon handlers and popup Closed callbacks also change ResourceInstance,
 * clear node results, request an update and mark the resource unsaved. In OnPostEventsSafe, if the
 * root has no cached KPI result, the scorecard is evaluated in parallel and the tree is rebuilt
 * before its data is populated for rendering.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxTreeList;
using DevExpress.Web.ASPxTreeList.Internal;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Models.Scorecard;
using GarmeFen.Resources.Scorecards;
using GarmeFen.Portal.OptionItemTypes.Scorecard;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections.Trees;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using System.Text;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Kpis;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.Query.DomGenerators;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using Pelvazo.Colors;
using Pelvazo.Helpers;
using Pelvazo.Query;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;
using System.Web.UI;
using GarmeFen.Portal.ClientControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Modules;
using Image = System.Web.UI.WebControls.Image;
using TextBox = System.Web.UI.WebControls.TextBox;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
    /// <summary>
    /// Edits a scorecard whose data is ResourceInstance; AcceptSelector and DropHandler handle
    /// drag-and-drop, and RefreshDataContent clears results and reloads the content.
    /// </summary>
    public class ScorecardView : InteractiveResourceControl<CompositeKpi>, IDropTarget, IExpressionTemplateEditor, IHasPlaceholders, IMultipleConnectionView, IRefreshableView
    {
        protected DropDownList cubeDropDownList;
        /// <summary>
        /// Created in OnInitSafe from StatePocketKey and ClientID; ConfirmRemoveLinkPopup_Closed
        /// and RemoveLinkHandler build their own ScorecardController from the same StatePocketKey
        /// instead of using this field.
        /// </summary>
        protected ScorecardController _controller;
        private ModalPopupContainer _confirmRemoveLinkPopup;
        private ModalPopupContainer _selectKpiRollupPopup;
        protected ModalPopupContainer _statusIconEditor;
        /// <summary>
        /// This and the four fields below are assigned only by the FakeInjection callback in
        /// OnInitSafe, and are later used by tree population, link icons and scorecard evaluation.
        /// </summary>
        private IScorecardNodeThemeManagerFactory _nodeThemeManagerFactory;
        private IContentUrlResolver _urlResolver;
        private IKpiEvaluationStrategy _kpiEvaluationStrategy;
        private DegreeOfParallelismSetting _degreeOfParallelismSetting;
        private ScorecardKpiThreads _scorecardKpiThreads;

        /// <summary>
        /// StatePocket keys, so these values are kept per view across postbacks.
        /// </summary>
        private const string DropTargetsKey = "DropTargets";
        private const string NewGroupIndexKey = "NewGroupIndex";
        private const string StatusIconEditIdKey = "StatusIconEditId";
        /// <summary>
        /// Option ids; RemoveLinkItem is also the client action name handled in ActionTrigger_Click
        /// and the control ID looked up in LinkPlaceholder_DataBinding.
        /// </summary>
        internal const string AddGroupItem = "ScorecardAddGroup";
        internal const string DeleteItem = "ScorecardDelete";
        internal const string RollupWeightedAverageItem = "ScorecardWgtAvg";
        internal const string RollupPercolateIssuesItem = "ScorecardPrcIssues";
        internal const string ShowDataItem = "GroupShowData";
        internal const string EditStatusIconsItem = "EditStatusIcons";
        internal const string RemoveLinkItem = "RemoveLink";
        internal const string SelectColumnsItem = "SelectColumns";

        protected QueryParameterContainer filterPane;
        protected TemplateInstanceStack TemplateInstanceStack;
        protected System.Web.UI.HtmlControls.HtmlGenericControl cubeSelection;
        protected Label cubeLabel;
        protected QueryPlaceholder layersPlaceholder;
        protected QueryPlaceholder itemFiltersPlaceholder;
        protected DesignPlaceholderBin queryPlaceholderBin;
        protected QueryPlaceholder filtersPlaceholder;
        protected System.Web.UI.HtmlControls.HtmlGenericControl sidePlaceholderOuter;
        protected ScorecardPlaceholder scorecardItemPlaceholder;
        protected PelvazoUpdatePanel resourceViewPanel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ScorecardViewContainer;
        protected ASPxTreeList ScorecardTree;
        protected PelvazoUpdatePanel HiddenTriggerUpdatePanel;
        protected Button ScorecardActionTrigger;
        protected HiddenField ActionField;

        /// <summary>
        /// Returned by ResourceStyleSheets.
        /// </summary>
        public static IEnumerable<string> StyleSheets { get { return new [] { "GarmeFen.Portal.Styles.Desktop.Resources.ScorecardViewResourceStyle.less" }; } }
        public ICubeConnectionInfo CurrentConnection
        {
            get {return _controller.Connection;}
        }

        /// <summary>
        /// Walks every node in pre-order and clears its results, so values are recomputed after
        /// weights, rollups, expansion or structure change; OnPostEventsSafe evaluates again when
        /// the root's CachedKpiResult is null.
        /// </summary>
        private void ClearResults()
        {
            ResourceInstance.ItemTree.PreOrder.ForEach(node => node.ClearNodeResults());
        }
        /// <summary>
        /// Holds the item a pending remove-link confirmation refers to, between
        /// RemoveLinkAndConfirm showing the popup and ConfirmRemoveLinkPopup_Closed on a later
        /// postback; Guid.Empty when nothing is stored.
        /// </summary>
        public Guid RemoveLinkItemId
        {
            get { return StatePocket["RemoveLinkItemId"] as Guid? ?? Guid.Empty; }
            set { StatePocket["RemoveLinkItemId"] = value; }
        }
        protected override IOptionProvider OptionProvider { get { return MyOptionProvider; } }

        /// <summary>
        /// Created lazily and stored in StatePocket, keyed by the client ID of each drill-link
        /// image; LinkPlaceholder_DataBinding fills it and DropHandler looks up
        /// e.DropTargetClientId in it.
        /// </summary>
        private IDictionary<string, ScorecardDropTarget> DropTargets
        {
            get
            {
                var targets = StatePocket[DropTargetsKey] as IDictionary<string, ScorecardDropTarget>;
                if (targets == null)
                {
                    targets = new Dictionary<string, ScorecardDropTarget>();
                    StatePocket[DropTargetsKey] = targets;
                }
                return targets;
            }
        }

        /// <summary>
        /// Reading has a side effect: every get adds one to the stored counter and returns the new
        /// value, so the first read gives 1, the next 2, and so on; read it once per new group.
        /// </summary>
        public int NewGroupIndex
        {
            get
            {
                var newGroupIndex = (StatePocket[NewGroupIndexKey] as int? ?? 0) + 1;
                StatePocket[NewGroupIndexKey] = newGroupIndex;
                return newGroupIndex;
            }
        }

        /// <summary>
        /// True only when a tab is focused and its id still resolves to an item, since FindItem may
        /// return null for an id no longer in the tree.
        /// </summary>
        public bool ItemFocused
        {
            get
            {
                return _controller.FocusedTab.HasValue && ResourceInstance.FindItem(_controller.FocusedTab.Value) != null;
            }
        }
        /// <summary>
        /// Null when no tab is focused; otherwise whatever FindItem returns.
        /// ToggleActiveTabRollupType, KpiRollup and SelectKpiRollupClosed dereference it directly.
        /// </summary>
        public NTreeNode<ScorecardItemNodeInfo> FocusedItem
        {
            get
            {
                return _controller.FocusedTab.HasValue ? ResourceInstance.FindItem(_controller.FocusedTab.Value) : null;
            }
        }
        /// <summary>
        /// Created lazily in StatePocket, so adding to or removing from the returned collection
        /// changes the stored selection.
        /// </summary>
        public ICollection<Guid> SelectedItemIds
        {
            get
            {
                var selectedItemIds = StatePocket["SelectedItemIds"] as List<Guid>;
                if (selectedItemIds == null)
                {
                    selectedItemIds = new List<Guid>();
                    StatePocket["SelectedItemIds"] = selectedItemIds;
                }
                return selectedItemIds;
            }
        }
        /// <summary>
        /// Deferred: maps each stored id through FindItem each time it is enumerated.
        /// </summary>
        public IEnumerable<NTreeNode<ScorecardItemNodeInfo>> SelectedItems
        {
            get { return SelectedItemIds.Cast<Guid>().Select(guid => ResourceInstance.FindItem(guid)); }
        }

        /// <summary>
        /// Set by EditStatusIcons before the editor opens and read by StatusIconEditor_Closed to
        /// know which item receives the chosen icon set.
        /// </summary>
        protected Guid StatusIconEditId
        {
            get { return StatePocket[StatusIconEditIdKey] as Guid? ?? Guid.Empty; }
            set { StatePocket[StatusIconEditIdKey] = value; }
        }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            // Injected services are captured first because the code below and later lifecycle
            // steps use them.
            FakeInjection
                .ForStatePocket(StatePocketKey)
                .With<IScorecardNodeThemeManagerFactory, IContentUrlResolver, IKpiEvaluationStrategy, DegreeOfParallelismSetting, ScorecardKpiThreads>(
                    (nodeThemeManagerFactory, urlResolver, kpiEvaluationStrategy, degreeOfParallelismSetting, scorecardKpiThreads) =>
                    {
                        _nodeThemeManagerFactory = nodeThemeManagerFactory;
                        _urlResolver = urlResolver;
                        _kpiEvaluationStrategy = kpiEvaluationStrategy;
                        _degreeOfParallelismSetting = degreeOfParallelismSetting;
                        _scorecardKpiThreads = scorecardKpiThreads;
                    });


            // Binds the option provider to this view before anything can raise ribbon handlers.
            MyOptionProvider.Bind(this);

            cubeLabel.Text = UserControlText.Label_Cube;
            SimpleParameterController.SetupParameters(this, filterPane.SimpleParameterView);

            // Only on first load: the design placeholders start visible when the scorecard has no
            // items yet.
            if (FirstTimeLoaded)
                ControlElementStates.DesignPlaceholdersVisible = !ResourceInstance.ItemTree.Root.Children.Any();

            // If the controller has no connection yet, it falls back to the root's first
            // accessible connection, or null when there is none.
            _controller = new ScorecardController(StatePocketKey, ClientID);
            if (_controller.Connection == null)
                _controller.Connection = ResourceInstance.ItemTree.Root.GetAccessibleConnections().FirstOrDefault();
            _controller.InitializeScorecardPlaceholder(scorecardItemPlaceholder);
            _controller.InitializeQueryPlaceholders(filtersPlaceholder, itemFiltersPlaceholder, layersPlaceholder, TemplateInstanceStackController);
#region // create popup
            // The popups are created and added on every Init so ASP.NET can restore them and raise
            // their Closed events on postback.
            _statusIconEditor = new ModalPopupContainer
                                {
                                    ControlPath = "~/Controls/UserControls/ModalPopups/PopupStatusIconEditor.ascx",
                                    ID = "StatusIconEditor"
                                };
            _statusIconEditor.Closed += StatusIconEditor_Closed;
            Controls.Add(_statusIconEditor);
#endregion
#region // create xtree
            // The client instance name is derived from the ClientID and passed to the client
            // script as ScorecardTreeId.
            ScorecardTree.ClientInstanceName = ScorecardTree.ClientID + "_ClientObject";
            ScorecardHelper.SetDevExImages(ScorecardTree, ContentUrlResolver);

#endregion
#region // create popups
            _confirmRemoveLinkPopup = new ModalPopupContainer
                                          {
                                              ControlType = typeof (SimpleMessageBox),
                                              ID = "confirmRemoveLink",
                                          };
            _confirmRemoveLinkPopup.Closed += ConfirmRemoveLinkPopup_Closed;
            Controls.Add(_confirmRemoveLinkPopup);

            _selectKpiRollupPopup = new ModalPopupContainer
                                        {
                                            ControlPath = "~/Controls/UserControls/ModalPopups/SelectResourcePopup.ascx",
                                            ID = "SelectKpiPopup"
                                        };
            _selectKpiRollupPopup.Closed += SelectKpiRollupClosed;
            Controls.Add(_selectKpiRollupPopup);
            #endregion
            // Builds the tree unless it already has nodes and the control will not render; later
            // steps pass true to force a rebuild.
            EnsureViewTreeCreated(false);
            scorecardItemPlaceholder.StatePocketKey = StatePocketKey;
            // Gives the scorecard placeholder a default size of 120 only when no size is stored,
            // so an existing size is kept.
            if (!ResourceInstance.PlaceholderSizes.ContainsKey(scorecardItemPlaceholder.PlaceholderGuid))
                ResourceInstance.PlaceholderSizes[scorecardItemPlaceholder.PlaceholderGuid] = 120;
        }

        /// <summary>
        /// On first load the saved column order and captions are applied to the tree; the filters
        /// placeholder is refreshed on every rendering load.
        /// </summary>
        protected override void OnLoadWhenRenderingSafe(EventArgs e)
        {
            base.OnLoadWhenRenderingSafe(e);
            if (FirstTimeLoaded)
            {
                ScorecardHelper.LoadColumnOrdering(ResourceInstance, ScorecardTree);
                ScorecardHelper.SetColumnCaptions(ScorecardTree, ResourceInstance);
            }
            filtersPlaceholder.RequestUpdate();
        }

        /// <summary>
        /// The connection list is refreshed before the placeholders are bound, so they see the
        /// connection PopulateCubeDropDown settled on.
        /// </summary>
        protected override void OnPreRenderSafe(EventArgs e)
        {
            base.OnPreRenderSafe(e);
            PopulateCubeDropDown();
            _controller.BindPlaceholders();
        }

        /// <summary>
        /// The tree node key is the item Guid as a string; Single throws unless exactly one item
        /// has that id. The expanded state is stored on the item so it is saved with the resource.
        /// </summary>
        protected void Tree1_NodeExpandedToggle(object sender, TreeListNodeEventArgs e)
        {
            var nodeId = new Guid(e.Node.Key);
            ResourceInstance.ItemTree.FindAll(n => n.Id == nodeId).Single().NodeValue.Appearance.Expanded = e.Node.Expanded;
            ClearResults();
            ScorecardTree.RequestUpdate();
            ResourceInstance.MarkAsUnsaved();
        }

        /// <summary>
        /// Runs per tree row: a weight editor and label are shown only for non-root, non-KPI-layer
        /// rows that have a weight, and the editor only to users who may design the resource.
        /// </summary>
        protected void WeightPlaceholder_DataBinding(object sender, EventArgs e)
        {
            var placeholder = (PlaceHolder)sender;
            bool canEdit = SecurityService.CanDesignType(ResourceInstance, User.CurrentUser);
            var weightEdit = (SpinEdit)placeholder.FindControl("WeightEdit");
            // The editor accepts zero up to float.MaxValue; the rowId attribute ties the
            // client-side edit back to the item id.
            weightEdit.MinValue = 0;
            weightEdit.MaxValue = float.MaxValue;
            var dataItem = (TreeListTemplateDataItem)Page.GetDataItem();
            weightEdit.Attributes["rowId"] = (string)dataItem.Row.GetValue("Id");
            if (dataItem.Row.GetValue("Weight") != null && !(bool)dataItem.Row.GetValue("Root") && !(bool)dataItem.Row.GetValue("IsKpiLayer"))
            {
                // Parsed with the invariant culture but shown in the current formatting culture,
                // so 1.5 displays as "1,5" where the decimal separator is a comma.
                var weight = Convert.ToDouble(dataItem.Row.GetValue("Weight"), System.Globalization.CultureInfo.InvariantCulture);
                weightEdit.InitialValue = weight;
                weightEdit.Visible = canEdit;
                var lbl = ((Label)placeholder.FindControl("WeightLabel"));
                lbl.Text = weight.ToString(GarmeFen.Core.Cultures.CurrentCultures.Formatting);
                if (canEdit)
                    lbl.Style[HtmlTextWriterStyle.Cursor] = "pointer";
            }
            else
            {
                weightEdit.Visible = false;
            }
        }

        /// <summary>
        /// Runs per tree row to fill the title, the drill-through link icon and the remove-link
        /// icon.
        /// </summary>
        protected void LinkPlaceholder_DataBinding(object sender, EventArgs e)
        {
            var placeholder = (PlaceHolder)sender;
            var eval = (TreeListTemplateDataItem)Page.GetDataItem();
            var canEdit = SecurityService.CanDesignType(ResourceInstance, User.CurrentUser);
            var itemId = new Guid((string)eval.Row.GetValue("Id"));

            var titleText = (string)eval.Row.GetValue("Name");
            // Rows with no name show the resource's own name.
            if (string.IsNullOrEmpty(titleText))
            {
                titleText = ResourceInstance.Name.Value;
            }

            var row = (TableRow)placeholder.FindFirstAncestor(typeof(TableRow));
            row.Attributes["title"] = (string)eval.Row.GetValue("RowToolTip");
            var drillLinkImage = (Image)placeholder.FindControl("DrillIntoLink");
            var removeLinkImage = (Image)placeholder.FindControl(RemoveLinkItem);
            removeLinkImage.Visible = false;
            removeLinkImage.ImageUrl = ContentUrlResolver.Create(PortalContent.Pages_Images_blank_png);
            // Every row's drill image is registered as a drop target so a resource dropped on it
            // becomes that row's drill-through link in DropHandler.
            DropTargets[drillLinkImage.ClientID] = new ScorecardDropTarget { IsDrillIntoLink = true, ItemId = itemId };
            DragDropManager.RegisterDropTarget(drillLinkImage, this, false);
            var rowoTitleLabel = (Label)placeholder.FindControl("RowTitleText");
            // The label is HTML-escaped because Label renders its Text without encoding; the edit
            // box gets the raw title.
            rowoTitleLabel.Text = JavaScriptHelper.EscapeForHtml(titleText);

            var rowTitleTextEdit = (TextBox)placeholder.FindControl("RowTitleTextEdit");
            rowTitleTextEdit.Text = titleText;
            rowTitleTextEdit.Attributes["rowId"] = (string)eval.Row.GetValue("Id");
            if (canEdit)
            {
                rowoTitleLabel.Style[HtmlTextWriterStyle.Cursor] = "pointer";
            }
            else
            {
                rowTitleTextEdit.Visible = false;
            }
            var linkId = (string)eval.Row.GetValue("LinkId");
            // With a link id, the linked resource is fetched; when it exists and is not a
            // NullResource the icon shows its resource type and clicking drills into the row.
            if (linkId.IsNotEmpty())
            {
                drillLinkImage.CssClass = "LinkImage LinkPlaceholder";
                var resource = ((IContextualResourceService)InsecureResourceService.Static).GetResourceForRead(new Guid(linkId));
                if (resource != null && !(resource is NullResource))
                {
                    drillLinkImage.ImageUrl = _urlResolver.Create(ResourceViewIndex.Static[resource.ResourceTypeName].IconPath(resource.Properties));
                    drillLinkImage.Attributes["onclick"] = new StringBuilder(100).Append(this.JavaScriptObjectName()).Append(".drillIntoRow('").Append(itemId.ToString()).Append("');").ToString();
                    
                    // Only when the row owns its link does the remove icon get a click handler,
                    // class and tooltip; the icon is shown to editors whenever the linked resource
                    // resolves.
                    if ((bool)eval.Row.GetValue("OwnLink"))
                    {
                        removeLinkImage.Attributes["onclick"] = this.JavaScriptObjectName() + ".removeLink('" + itemId + "');";
                        removeLinkImage.CssClass += " OwnsLink LinkImage";
                        removeLinkImage.ToolTip = ScorecardViewText.ToolTip_RemoveLink;
                    }
                    removeLinkImage.Visible = canEdit;
                }
            }
            // No link, or one that did not resolve, leaves ImageUrl empty, so a 16x16 placeholder
            // link icon is shown to editors only as a drop target.
            if (drillLinkImage.ImageUrl.IsNullOrEmpty())
            {
                drillLinkImage.ImageUrl = _urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Images_Link_svg);
                drillLinkImage.CssClass = "LinkPlaceholder";
                drillLinkImage.Visible = canEdit;
                drillLinkImage.Width = drillLinkImage.Height = 16;
            }
            drillLinkImage.Attributes["title"] = (string)eval.Row.GetValue("LinkTip");
        }

        protected void TrendPlaceholder_DataBinding(object sender, EventArgs e)
        {
            // When an image is returned, it is tagged with the row's node id for the client
            // script.
            var img = ScorecardHelper.AddImageIfEmpty((PlaceHolder)sender, Page, "TrendImg", "TrendTip");
            if (img != null)
            {
                img.Attributes["NodeId"] = ScorecardHelper.GetDataItemValue<string>(Page, "Id");
            }
        }

        protected void StatusPlaceholder_DataBinding(object sender, EventArgs e)
        {
            var img = ScorecardHelper.AddImageIfEmpty((PlaceHolder)sender, Page, "StatusImg", "StatusTip");
            if (img != null)
            {
                img.Attributes["NodeId"] = ScorecardHelper.GetDataItemValue<string>(Page,"Id");
                var isKpiLayer = ScorecardHelper.GetDataItemValue<bool>(Page, "IsKpiLayer");
                var isKpi = ScorecardHelper.GetDataItemValue<bool>(Page, "Kpi");
                // Only group rows (neither KPI nor KPI layer) are marked as status-icon edit
                // triggers; "StatusIcon" is the action name ActionTrigger_Click routes to
                // EditStatusIcons.
                if (!isKpiLayer && !isKpi)
                {
                    img.CssClass = "TriggerEditStatusIcons";
                    img.Attributes["EditAction"] = "StatusIcon";
                }
            }
        }

        protected void ActionTrigger_Click(object sender, EventArgs e)
        {
            // ActionField holds a JSON ScorecardClientAction posted by the client script; actions
            // not listed below are ignored.
            var action = JavaScriptHelper.GetJsonObject<ScorecardClientAction>(ActionField.Value);
            switch (action.Action)
            {
                case "UpdateView":
                    ClearResults();
                    ScorecardTree.RequestUpdate();
                    break;
                case "Weight":
                    ClearResults();
                    // The weight arrives with the invariant culture, so "2.5" sets 2.5 regardless
                    // of the user's culture; results are cleared first so rollups are recomputed.
                    ResourceInstance.FindItem(action.Id).NodeValue.Weight = double.Parse(action.Value, System.Globalization.CultureInfo.InvariantCulture);
                    ScorecardTree.RequestUpdate();
                    break;
                case "StatusIcon":
                    EditStatusIcons(action.Id);
                    break;
                case "RenameHeader":
                    RenameHeader(action.Column, action.Value);
                    break;
                case RemoveLinkItem:
                    RemoveLinkAndConfirm(action.Id);
                    break;
            }
        }

        private void StatusIconEditor_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            // Only a StatusIconEditorClosedEventArgs with the "ResourceAction" action changes
            // anything; other closings leave the item as it was.
            var args = e as StatusIconEditorClosedEventArgs;
            if (args == null)
                return;
            if (e.Action == "ResourceAction")
            {
                // The item chosen in EditStatusIcons gets a reference to the icon set returned by
                // the editor.
                ResourceInstance.FindItem(StatusIconEditId).NodeValue.StatusIcons =
                    new ResourceReference<StatusIconSet>(args.IconSet);
                this.RequestUpdate();
                ResourceInstance.MarkAsUnsaved();
            }
        }

        private void ConfirmRemoveLinkPopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            var args = e as SimpleMessageBoxClosedEventArgs;
            // Only a Yes answer removes the link; the item id comes from RemoveLinkItemId stored
            // before the popup was shown.
            if (args != null && args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                var controller = new ScorecardController(StatePocketKey);
                controller.RemoveLink(RemoveLinkItemId);
                ResourceInstance.MarkAsUnsaved();
                this.RequestUpdate();
                // Forces a tree rebuild so the row no longer shows the link.
                EnsureViewTreeCreated(true);
            }
        }

        public void EditStatusIconsHandler(object sender, OptionItemEventArgs args)
        {
            if (!_controller.FocusedTab.HasValue)
                return;
            EditStatusIcons(_controller.FocusedTab.Value);
        }

        internal void ToggleShowDataHandler(object sender, OptionItemEventArgs e)
        {
            // Flips ShowValues only when an item is focused; the updates and unsaved mark happen
            // either way.
            if (FocusedItem != null)
                FocusedItem.NodeValue.Appearance.ShowValues = !FocusedItem.NodeValue.Appearance.ShowValues;
            scorecardItemPlaceholder.RequestUpdate();
            ScorecardTree.RequestUpdate();
            EventManager.Current.InvokeGlobalOptionsChanged(this);
            ResourceInstance.MarkAsUnsaved();
        }

        internal void ToggleShowSlicersInlineHandler(object sender, OptionItemEventArgs e)
        {
            ResourceInstance.ShowSlicersInline = !ResourceInstance.ShowSlicersInline;
            EventManager.Current.InvokeGlobalOptionsChanged(this);
            ResourceInstance.MarkAsUnsaved();
        }

        public void RemoveLinkHandler(object sender, OptionItemEventArgs item)
        {
            // Reads the focused tab from a fresh controller on the same StatePocketKey; nothing
            // happens when no tab is focused.
            var itemId = new ScorecardController(StatePocketKey).FocusedTab;
            if (itemId.HasValue)
                RemoveLinkAndConfirm(itemId.Value);
        }

        private void PopulateCubeDropDown()
        {
            var connections = _controller.ApplicableConnections;
            // Keeps the current connection if it is still applicable, otherwise switches to the
            // first one, or null when the list is empty.
            _controller.Connection = connections.Contains(_controller.Connection)
                                         ? _controller.Connection
                                         : connections.FirstOrDefault();
            cubeDropDownList.PopulateCubeConnections(connections, CurrentConnection);
            // The cube selector is shown only with two or more accessible connections: with one,
            // Skip(1) is empty and display becomes "none".
            cubeSelection.Style[HtmlTextWriterStyle.Display] = ResourceInstance.AccessibleConnections.Skip(1).Any() ?
                string.Empty : "none";
        }

        /// <summary>
        /// Looked up by StatePocketKey on every access rather than cached in a field.
        /// </summary>
        private ScorecardViewOptionProvider MyOptionProvider { get { return OptionProviderService.FromStatePocketKey<ScorecardViewOptionProvider>(StatePocket.StatePocketKey); } }

        private void EditStatusIcons(Guid itemId)
        {
            // Stored before the popup opens so StatusIconEditor_Closed can find the item on the
            // closing postback.
            StatusIconEditId = itemId;
            var itemNode = ResourceInstance.FindItem(StatusIconEditId);
            var statusIcons = (itemNode.NodeValue.StatusIcons != null)
                                     ? itemNode.NodeValue.StatusIcons.ResourceForWrite
                                     : null;
            if (statusIcons == null) // Either no icons defined for this item, or it's an absolute reference to a non-existent icon
            {
                // Falls back to the set from GetStatusIconSet, or the default set, and clones it
                // with a new Guid so the editor gets its own copy.
                statusIcons = itemNode.GetStatusIconSet() ?? (StatusIconSet)StatusIconSet.DefaultStatusIcons;
                statusIcons = (StatusIconSet)statusIcons.CloneAndReplaceGuid();
            }
            _statusIconEditor.Show(new StatusIconEditorDisplayArgs
            {
                IconSet = statusIcons,
                ParentStatePocketKey = StatePocketKey,
                Title = ScorecardViewText.Title_EditStatusIcons
            });
            this.RequestUpdate();
        }

        /// <summary>
        /// Sets the caption for the named column, then reapplies all captions to the tree.
        /// </summary>
        private void RenameHeader(string headerName, string newCaption)
        {
            ResourceInstance.ColumnCaptions[headerName].Value = newCaption;
            ScorecardHelper.SetColumnCaptions(ScorecardTree, ResourceInstance);
            ResourceInstance.MarkAsUnsaved();
        }

        private void RemoveLinkAndConfirm(Guid itemId)
        {
            // Only records the item and asks for confirmation; the removal itself happens in
            // ConfirmRemoveLinkPopup_Closed.
            RemoveLinkItemId = itemId;
            _confirmRemoveLinkPopup.Show(new SimpleMessageBoxDisplayArgs()
            {
                Title = ScorecardViewText.Title_ConfirmRemoveLink, 
                Message = ScorecardViewText.Message_ConfirmRemoveLink,
                PredefinedOptions = SimpleMessageBoxOptions.Override
            });
        }
        public override NavigationPaneConfig CreateNavigationPaneConfig()
        {
            var config = base.CreateNavigationPaneConfig();
            // On first load the resource explorer pane is made the active navigation pane.
            if (FirstTimeLoaded)
            {
                config.ActivePane = NavigationPaneView.ResourceExplorerPane;
            }
            return config;
        }
        protected override void OnPostEventsSafe(EventArgs e)
        {
            // Announces the navigation pane on first load or after a connection change, then
            // clears the flag so it is raised once per change.
            if (_controller.ConnectionChanged || FirstTimeLoaded)
            {
                EventManager.Current.InvokeNavigationPaneViewChanged(this, CreateNavigationPaneConfig());
                _controller.ConnectionChanged = false;
            }
            // Child filter providers are regenerated on every pass, before any evaluation.
            ResourceInstance.RegenerateChildFilterProviders();

            // Evaluation runs only when the root has no cached result; steps that call
            // ClearResults lead here.
            if (ResourceInstance.ItemTree.Root.NodeValue.CachedKpiResult == null)
            {
                var evaluator = new ScorecardEvaluator(ResourceInstance, 
                    _kpiEvaluationStrategy, new VisibleComponentProvider(ResourceInstance), 
                    _degreeOfParallelismSetting, _scorecardKpiThreads);
                evaluator.EvaluateInParallel();
                // If evaluation ran a query diagnosis, a general error message is shown.
                if (ResourceInstance.RanDiagnosis)
                {
                    DisplayErrorMessage(ResourceControlText.Error_QueryDiagnosisOccurred, string.Empty);
                }

                // The tree is rebuilt after evaluation so its nodes reflect the new results.
                EnsureViewTreeCreated(true);
            }

            ScorecardHelper.PopulateTreeData(ScorecardTree, ResourceInstance, ThemeManager, _nodeThemeManagerFactory, 
            false, _urlResolver);
            ScorecardTree.Columns["Name"].Visible = true;
            // &= can only hide the Weight column: it stays visible only if it already was and the
            // scorecard uses weighted rollups.
            ScorecardTree.Columns["Weight"].Visible &= ResourceInstance.UsesWeightedRollups();
            // The tree is hidden while the scorecard has no items.
            ScorecardTree.Visible = ResourceInstance.ItemTree.Root.HasChildren;
            ScorecardTree.FindControl("NonExistentControl"); //Forces child control generation - needed for events still to be raised in the post-render Init -> PreRender phase.
            base.OnPostEventsSafe(e);
        }

        internal override void ConnectionChanged()
        {
            PopulateCubeDropDown();
        }

        /// <summary>
        /// A postback whose event target is the tree itself, such as a column drag, counts as a
        /// change before the column order is saved.
        /// </summary>
        public override void UpdateResource()
        {
            if (Request.Form["__EVENTTARGET"] == ScorecardTree.UniqueID)
                ResourceInstance.MarkAsUnsaved();
            SaveColumnOrdering();
            ResourceInstance.CleanUpFilters();
            base.UpdateResource();
        }

        /// <summary>
        /// Replaces the stored column list with the visible columns in display order; for example
        /// Name at 0, Weight at 1 and Status at 2 store Name, Weight, Status.
        /// </summary>
        private void SaveColumnOrdering()
        {
            ResourceInstance.VisibleColumns.Clear();
            ResourceInstance.VisibleColumns.AddRange(OrderedColumns.Select(
                col => col.Name));
        }

        private IEnumerable<TreeListColumn> OrderedColumns
        {
            get
            {
                return ScorecardTree.Columns.Cast<TreeListColumn>()
                    .Where(col => col.Visible)
                    .OrderBy(col => col.VisibleIndex);
            }
        }

        /// <summary>
        /// No control values to populate; the tree is filled in OnPostEventsSafe.
        /// </summary>
        internal override void PopulateControlValues() { }
        private void EnsureViewTreeCreated(bool force)
        {
            // Rebuilds when forced, when the control will render, or when the tree has no nodes
            // yet.
            if (force || WillBeRendered || ScorecardTree.Nodes.Count == 0)
                ScorecardHelper.BuildTree(ScorecardTree, ResourceInstance);
        }

        public override IEnumerable<string> ResourceStyleSheets { get { return StyleSheets; } }
        /// <summary>
        /// Only draggable elements with the resources drag-helper class can be dropped here.
        /// </summary>
        public string AcceptSelector { get { return "." + GarmeFen.Portal.Controls.DragDropManagerControl.DragHelperCssClasses.Resources; } }
        public void DropHandler(object sender, DropEventArgs e)
        {
            // Only the first dropped resource is used; if its properties cannot be read for the
            // current user, the drop is ignored.
            Guid resId = e.ResourceIds.First();
            var props = SecureResourceService.Static.GetResourceProperties(resId, User.CurrentUser);
            if (props == null) return;
            // The target is found by the client ID recorded in LinkPlaceholder_DataBinding.
            var dropTarget = DropTargets[e.DropTargetClientId];
            // A drop on a drill-link image makes any resource the row's drill-through link and
            // forces a tree rebuild.
            if (dropTarget.IsDrillIntoLink)
            {
                ResourceInstance.FindItem(dropTarget.ItemId).NodeValue.Appearance.DrillThroughLink =
                    new ResourceReference<Resource>(resId);
                EnsureViewTreeCreated(true);
                this.RequestUpdate();
                ResourceInstance.MarkAsUnsaved();
            }
            else if (props.ResourceType == "StatusIconSet")
            {
                ResourceInstance.FindItem(dropTarget.ItemId).NodeValue.StatusIcons =
                    new ResourceReference<StatusIconSet>(resId);
                this.RequestUpdate();
                ResourceInstance.MarkAsUnsaved();
            }
        }

        public TemplateInstanceStackController TemplateInstanceStackController { get { return TemplateInstanceStack.Controller; } }

        /// <summary>
        /// Locates the item whose query holds the faulty part; when none is found nothing changes.
        /// </summary>
        public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
        {
            ICubeConnectionInfo connection;
            bool isKpiLayer;
            var levelDefinition = ResourceInstance.FindItemContainingQueryPart(diagnosis.FaultyQueryPartId, out connection, out isKpiLayer);
            if (levelDefinition !=null)
            {
                // Focuses that item (no tab for the root) and switches to its connection, then
                // reinitialises the query placeholders before choosing a helper.
                _controller.FocusedTab = levelDefinition.IsRoot ? null : new Guid?(levelDefinition.NodeValue.Id);
                _controller.Connection = connection;
                _controller.InitializeQueryPlaceholders(filtersPlaceholder, itemFiltersPlaceholder, layersPlaceholder, TemplateInstanceStackController);
                SetListPlaceholderHelper queryPartHelper;
                // Root filters and KPI-layer filters use a filter-collection helper over their own
                // StatePocket; row filters use a set-list helper.
                if (levelDefinition.IsRoot)
                    queryPartHelper = new FilterCollectionPlaceholderHelper(StaticStatePocketProvider.GetExisting(_controller.ScorecardFilterHelperStatePocketKey));                
                else if (isKpiLayer)
                    queryPartHelper = new FilterCollectionPlaceholderHelper(StaticStatePocketProvider.GetExisting(_controller.KpiLayerHelperStatePocketKey));
                else
                    queryPartHelper = new SetListPlaceholderHelper(StaticStatePocketProvider.GetExisting(_controller.RowFilterHelperStatePocketKey));
                TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, queryPartHelper);
            }
        }

        public bool AllowTogglePlaceholders { get { return true; } }
        public override Type DefaultRibbonTab { get { return typeof (Scorecard); } }

        /// <summary>
        /// These three handlers differ only in which grid background and font components of the
        /// local theme they change.
        /// </summary>
        internal void HeaderBackColorHandler(object sender, OptionItemEventArgs optionItem)
        {
            ChangeColor(GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids.Header.BackgroundColor, GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids.Header.FontColor, optionItem);
        }
        internal void RowBackColorHandler(object sender, OptionItemEventArgs optionItem)
        {
            ChangeColor(GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids.Item.BackgroundColor, GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids.Item.FontColor, optionItem);
        }
        internal void AltRowBackColorHandler(object sender, OptionItemEventArgs optionItem)
        {
            ChangeColor(GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids.AltItem.BackgroundColor, GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids.AltItem.FontColor, optionItem);
        }

        private void ChangeColor(Enum backgroundComponent, Enum fontColorComponent, OptionItemEventArgs optionItem)
        {
            var backgroundColor = ((ColorButton)optionItem.Item).ColorValue;
            // Clearing the background also clears the font colour; otherwise a contrasting text
            // colour is chosen.
            var fontColor = backgroundColor.Expression.IsNullOrEmpty() ? string.Empty : ChooseNiceContrastingColor(backgroundColor);
            ResourceInstance.LocalTheme[backgroundComponent] = backgroundColor.Expression;
            ResourceInstance.LocalTheme[fontColorComponent] = fontColor;
            // Tells the theme manager the resource styles changed so the new colours take effect.
            PortalThemeManager.StylesheetGroupCssHasChanged("ResourceStyles", PageKey.Current);
            ResourceInstance.MarkAsUnsaved();
        }
        /// <summary>
        /// Lightness above 0.5 picks DarkText, otherwise LightText; a background with lightness 0.8
        /// gets dark text, one with 0.3 light text. The key is wrapped in curly brackets.
        /// </summary>
        private static string ChooseNiceContrastingColor(ComponentValueInfo backgroundColor)
        {
            return Helper.EnumKeyToStringKey(ColorTranslator.FromHtml(backgroundColor.Value).GetLightness() > 0.5
                            ? BaseComponent.DarkText : BaseComponent.LightText).SurroundWith(SurroundType.CurlyBracket);
        }

        internal void WorstChildRollup(object sender, OptionItemEventArgs e)
        {
            SetActiveRollupType(ScorecardRollupType.PercolateIssues);
        }

        internal void WeightedAverageRollup(object sender, OptionItemEventArgs e)
        {
            SetActiveRollupType(ScorecardRollupType.WeightedAverage);
        }

        /// <summary>
        /// With a tab selected, the focused item's rollup is toggled; otherwise the rollup of the
        /// whole scorecard is set.
        /// </summary>
        private void SetActiveRollupType(ScorecardRollupType rollupType)
        {
            if (_controller.IsTabSelected)
                ToggleActiveTabRollupType(rollupType);
            else
                ResourceInstance.RollupType = rollupType;
            MarkViewAsDirty();
        }

        private void ToggleActiveTabRollupType(ScorecardRollupType rollupType)
        {
            // Choosing the type the item already has clears it to null: picking WeightedAverage
            // twice sets it and then removes it.
            FocusedItem.NodeValue.RollupType =
                (FocusedItem.NodeValue.RollupType == rollupType) ? null : (ScorecardRollupType?)rollupType;
        }

        public void KpiRollup(object sender, OptionItemEventArgs e)
        {
            // Preselects the focused item's KPI only when the active rollup is already Kpi;
            // otherwise nothing is preselected.
            var kpiId = _controller.ActiveRollupType == ScorecardRollupType.Kpi ? FocusedItem.NodeValue.Resource.Id : Guid.Empty;
            _selectKpiRollupPopup.Show(new SelectResourceDisplayArgs()
            {
                Title = ScorecardViewText.Title_KpiRollup,
                SelectedResource = kpiId,
                ResourceType = typeof(Kpi),
                RemoveButtonEnabled = true
            });
        }
        public void SelectKpiRollupClosed(object sender, ModalPopupClosedEventArgs e)
        {
            var args = e as SelectResourceClosedEventArgs;
            // Cancel is ignored; actions other than the two below still mark the view dirty.
            if (args == null || args.Action == ModalPopupClosedEventArgs.CommonActions.Cancel)
                return;
            switch (args.Action)
            {
                case "ResourceSelected":
                    FocusedItem.NodeValue.SetRollupKpi(args.SelectedResource);
                    break;
                case "Remove":
                    FocusedItem.NodeValue.ClearRollupKpi();
                    break;
            }
            MarkViewAsDirty();
        }

        /// <summary>
        /// Marks the options dirty, clears results so they are re-evaluated, requests an update and
        /// marks the resource unsaved.
        /// </summary>
        private void MarkViewAsDirty()
        {
            MyOptionProvider.MarkAsDirty();
            ClearResults();
            this.RequestUpdate();
            ResourceInstance.MarkAsUnsaved();
        }

        internal void DeleteItemHandler(object sender, OptionItemEventArgs e)
        {
            // Needs a focused tab; the focus is cleared afterwards because its item no longer
            // exists.
            if (!_controller.FocusedTab.HasValue)
                return;
            ResourceInstance.RemoveItem(_controller.FocusedTab.Value);
            _controller.FocusedTab = null;
            MyOptionProvider.MarkAsDirty();
            ClearResults();
            ScorecardTree.RequestUpdate();
            scorecardItemPlaceholder.RequestUpdate();
            ResourceInstance.MarkAsUnsaved();
        }

        internal void AddGroupHandler(object sender, OptionItemEventArgs e)
        {
            AddGroup(_controller.FocusedTab);
        }

        /// <summary>
        /// The new group is numbered from NewGroupIndex, so the counter advances by one per group
        /// added.
        /// </summary>
        private void AddGroup(Guid? targetId)
        {
            var group = new NTreeNode<ScorecardItemNodeInfo>(new ScorecardItemNodeInfo(ScorecardNodeType.Group));
            group.SetCaption(ScorecardViewText.FormatString_NewGroup.FormatWith(NewGroupIndex));
            // The group goes under the target item if it still exists, otherwise under the root.
            if (targetId.HasValue && ResourceInstance.FindItem(targetId.Value) != null)
                ResourceInstance.FindItem(targetId.Value).AddChild(group);
            else
                ResourceInstance.ItemTree.Root.AddChild(group);
            MyOptionProvider.MarkAsDirty();
            ClearResults();
            ScorecardTree.RequestUpdate();
            scorecardItemPlaceholder.RequestUpdate();
            ResourceInstance.MarkAsUnsaved();
        }
        /// <summary>
        /// Kept in the DropTargets dictionary that is stored in StatePocket.
        /// </summary>
        [Serializable]
        private class ScorecardDropTarget
        {
            public bool IsDrillIntoLink { get; set; }
            public Guid ItemId { get; set; }
        }
        /// <summary>
        /// Passes to the client script the ids, editability, ribbon option ids, the scorecard-wide
        /// rollup type and the connection drop-down data.
        /// </summary>
        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                var descriptor = new ExtractableScriptControlDescriptor(typeof(ScorecardView).FullName, ClientID);
                descriptor.AddProperty("ActionField", ActionField.ClientID);
                descriptor.AddProperty("ScorecardTreeId", ScorecardTree.ClientInstanceName);
                descriptor.AddProperty("PlaceholderId", _controller.PlaceholderGuid);
                descriptor.AddProperty("IsEditable", SecurityService.CanDesignType(ResourceInstance, User.CurrentUser));
                descriptor.AddProperty("RibbonItems", ribbonItems);
                descriptor.AddProperty("GlobalRollUp", ResourceInstance.RollupType);
                descriptor.AddProperty("PopulateDropDownInfo", DropDownListExtensions.GetPopulateDropDownInfo(
                    _controller.ApplicableConnections, CurrentConnection));
                return descriptor;
            }
        }
        /// <summary>
        /// Option ids sent to the client as RibbonItems.
        /// </summary>
        private static readonly List<string> ribbonItems = new List<string>()
            {
                PelvazoOptionItemBase.OptionId<AddGroup>(),
                PelvazoOptionItemBase.OptionId<DeleteItem>(),
                PelvazoOptionItemBase.OptionId<ToggleShowData>(),
                PelvazoOptionItemBase.OptionId<RollupKpi>(),
                PelvazoOptionItemBase.OptionId<RollupWeightedAverage>(),
                PelvazoOptionItemBase.OptionId<RollupPercolateIssues>()
            };

        #region Refreshing MultiQueryReviewer Code

        /// <summary>
        /// Clears node results and reapplies captions before refreshing the resource content, then
        /// requests an update.
        /// </summary>
        public void RefreshDataContent()
        {
            ClearResults();
            ScorecardHelper.SetColumnCaptions(ScorecardTree, ResourceInstance);
            ResourceInstance.RefreshResourceContent();
            this.RequestUpdate();
        }

        #endregion //Refreshing MultiQueryReviewer Code
    }
}
