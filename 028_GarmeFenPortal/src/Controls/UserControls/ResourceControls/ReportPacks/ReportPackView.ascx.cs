/*
 * Edits a report pack, which is an ordered list of items (section breaks, blank pages, tables of
 * contents and references to other resources) shown in an AJAX reorder list, together with
 * pack-wide filters, slicers and a repeat-by set query edited through three query placeholders. On
 * init the control resolves the profile, binds the list, registers the drop target, fills the
 * connection drop-down, picks the current connection and builds the placeholder helpers; on
 * pre-render it enables each placeholder from the current connection and the repeat-by access,
 * then binds them. The selected item lives in a ReportPackController keyed by the state pocket,
 * and ribbon and popup handlers act on that item, casting it to a section break or TOC type. Each
 * edit goes through ResourceInstance, then MarkAsUnsaved, and usually MarkAsDirty on the option
 * provider and a RequestUpdate so ribbon and view refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.ReportPacks;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Slicers;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Resources.Printing;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.JsonSerialization;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using GarmeFen.Presentation;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;

using ISet = Pelvazo.Query.QueryParts.ISet;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks
{
    public partial class ReportPackView : InteractiveResourceControl<ReportPack>, IDropTarget, IPostBackEventHandler, IExpressionTemplateEditor, IHasPlaceholders, IMultipleConnectionView
    {
        /// <summary>
        /// Filled by ExposeFaultyQueryPart when the query design panel is in use, and sent to the
        /// client as InitialQueryActions by ScriptControlDescriptor. A new instance is created with
        /// each control, so actions never carry over between requests.
        /// </summary>
        private readonly ActionCollection _initialQueryActions = new ActionCollection();
        

        #region Public and Internal Constants, Enums, Properties & Delegates
        // *****************************************************************
        // * Public and Internal Constants, Enums, Properties & Delegates
        // *****************************************************************
        private static readonly Guid FiltersPlaceholderGuid = new Guid("{D9A77600-6FF9-4772-AF37-D635CE695EE2}");
        /// <summary>
        /// These fixed ids are given to the slicers and filters placeholders in OnInitSafe, so each
        /// placeholder keeps the same id on every request.
        /// </summary>
        private static readonly Guid SlicersPlaceholderGuid = new Guid("{D9A77600-6FF9-4772-AF37-D635CE695EE3}");
        /// <summary>
        /// Used for both width and height of the edit buttons that GenerateReorderListItem adds to
        /// resource and TOC rows.
        /// </summary>
        private const string LargeButtonSizeStyle = "32px";
        /// <summary>
        /// Id for the repeat-by placeholder, set in OnInitSafe alongside the other two.
        /// </summary>
        private static readonly Guid RepeatByPlaceholderGuid = new Guid("{DAFF9FF6-E1ED-44A8-8F1F-33B09A307E6F}");

        /// <summary>
        /// Empty, so ResourceStyleSheets adds no extra stylesheets for this control.
        /// </summary>
        public static IEnumerable<string> StyleSheets => new string[] { };

        public override IEnumerable<string> ResourceStyleSheets => StyleSheets;
        #endregion Public and Internal Constants, Enums, Properties & Delegates


        #region Private Constants, Enums, Properties & Delegates
        // *****************************************************************
        // * Private Constants, Enums, Properties & Delegates
        // *****************************************************************
        private IOrganizationScopedProfile _profile;
        /// <summary>
        /// The four popups are created in CreateChildControls, and each Closed handler writes the
        /// popup's result into the currently selected item.
        /// </summary>
        private ModalPopupContainer _tocPopup;
        private ModalPopupContainer _printMarginsPopup;
        private ModalPopupContainer _headerPopup;
        private ModalPopupContainer _footerPopup;
        #endregion Private Constants, Enums, Properties & Delegates


        #region Private Members
        // *****************************************************************
        // * Private Members
        // *****************************************************************
        private ReportPackController _controller;
        /// <summary>
        /// These three helpers are rebuilt by InitializePlaceholderHelper and bound in
        /// OnPreRenderWhenRenderingSafe, which assumes they are not null by then.
        /// </summary>
        private SlicerQueryPlaceholderHelper _slicersPlaceholderHelper;
        private ReportPackRepeatByPlaceholderHelper _repeatByPlaceholderHelper;
        private FilterCollectionPlaceholderHelper _filterPlaceholderHelper;
        /// <summary>
        /// Taken from filterPane in OnInitSafe; its ClientID is also passed to the client script as
        /// SlicerId.
        /// </summary>
        private WebFormSimpleSlicer _simpleSlicer;
        private SimpleParameterView _parameters;

        /// <summary>
        /// Created lazily from StatePocketKey, so the selected item id and TOC position survive
        /// postbacks through the state pocket instead of this instance.
        /// </summary>
        private ReportPackController Controller
        {
            get { return _controller ?? (_controller = new ReportPackController(StatePocketKey)); }
        }

        protected override Pelvazo.UI.OptionItems.IOptionProvider OptionProvider => MyOptionProvider;

        /// <summary>
        /// Looked up by state pocket key on each access; it is bound in OnInitSafe and marked dirty
        /// whenever an edit should rebuild the ribbon.
        /// </summary>
        private ReportPackOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<ReportPackOptionProvider>(StatePocket.StatePocketKey);
        private static string ResourceIdAttribute => "ResourceId";

        /// <summary>
        /// Defaults to true when the state pocket has no value. Pre-render sets it to false after
        /// showing the invalid-resource message and back to true only once no invalid resource
        /// remains, so the message appears once per occurrence instead of on every request.
        /// </summary>
        private bool InformInvalidResource
        {
            get { return (StatePocket["InformInvalidResource"] as bool?) ?? true; }
            set { StatePocket["InformInvalidResource"] = value; }
        }
        #endregion Private Members


        #region Private and Protected Properties
        // *****************************************************************
        // * Private and Protected Properties
        // *****************************************************************
        private IStatePocket FiltersStatePocket => StaticStatePocketProvider.GetOrCreate(ReportPackViewState.FiltersStatePocketKey);
        /// <summary>
        /// Like FiltersStatePocket, these pockets are fetched or created from fixed keys on
        /// ReportPackViewState; helpers rebuilt on postback read their state from them.
        /// </summary>
        private IStatePocket RepeatByStatePocket => StaticStatePocketProvider.GetOrCreate(ReportPackViewState.RepeatByStatePocketKey);
        private IStatePocket SlicerStatePocket => StaticStatePocketProvider.GetOrCreate(ReportPackViewState.SlicersStatePocketKey);

        /// <summary>
        /// True only when the selected item is a section break and it is the first section break in
        /// Items. Example: items [Resource, SectionA, Blank, SectionB]; selecting SectionA gives
        /// FindIndex 1 equal to IndexOf 1, so true; selecting SectionB gives 3 against 1, so false.
        /// </summary>
        private bool SelectedSectionItemIsFirstSection
        {
            get
            {
                if (Controller.SelectedReportPackItem is SectionBreakReportPackItem)
                    return ResourceInstance.Items.FindIndex(p => p is SectionBreakReportPackItem) == ResourceInstance.Items.IndexOf(Controller.SelectedReportPackItem);
                return false;
            }
        }

        public ICubeConnectionInfo CurrentConnection
        {
            get { return ReportPackViewState.CurrentConnection; }
            set
            {
                // Computed before the new value is stored, because the comparison needs the old
                // connection. Helpers are rebuilt only on a postback where the connection really
                // changes; on first load OnInitSafe builds them itself after
                // UpdateCurrentConnection.
                var notFirstLoading = !FirstTimeLoaded && CurrentConnection != value;
                ReportPackViewState.SetCurrentConnection(value);
                // Keeps the drop-down showing the same connection as the view state, whichever
                // path set it.
                cubeDropDownList.SelectedValue = DropDownListExtensions.ConnectionDropDownValue(value);
                if (notFirstLoading)
                    InitializePlaceholderHelper();
            }
        }

        private ResourceReference<Slicer> CurrentSlicer
        {
            // Returns the pack's own slicer reference; the slicer helper and
            // SimpleSlicerController both read it.
            get { return ResourceInstance.Slicer; }
        }
        #endregion Private and Protected Properties


        #region Control and Page Lifecycle
        // *****************************************************************
        // * Control and Page Lifecycle
        // *****************************************************************
        protected override void CreateChildControls()
        {
            // Base children are created first, then the popups are appended to Controls; each is
            // created on every request so its Closed event can be raised on postback.
            base.CreateChildControls();

            // Header and footer share the rich text editor control and size but have distinct IDs
            // and separate Closed handlers, so each result goes to the matching property of the
            // section.
            _headerPopup = new ModalPopupContainer
            {
                ControlPath = "~/Controls/UserControls/ModalPopups/RichTextEditorPopup.ascx",
                ID = "HeaderPopup"
            };
            _headerPopup.Closed += HeaderPopup_Closed;
            _headerPopup.Height = 540;
            _headerPopup.Width = 720;
            Controls.Add(_headerPopup);

            _footerPopup = new ModalPopupContainer
            {
                ControlPath = "~/Controls/UserControls/ModalPopups/RichTextEditorPopup.ascx",
                ID = "FooterPopup"
            };
            _footerPopup.Closed += FooterPopup_Closed;
            _footerPopup.Height = 540;
            _footerPopup.Width = 720;
            Controls.Add(_footerPopup);

            _printMarginsPopup = new ModalPopupContainer
            {
                ControlPath = "~/Controls/UserControls/ModalPopups/PrintMarginsPopup.ascx",
                ID = "PrintMarginsPopup"
            };
            _printMarginsPopup.Closed += PrintMarginsPopup_Closed;
            _printMarginsPopup.Width = 340;
            _printMarginsPopup.Height = 480;
            Controls.Add(_printMarginsPopup);

            // Only a width is set for the TOC popup; its height is left to the container.
            _tocPopup = new ModalPopupContainer
            {
                ControlPath = "~/Controls/UserControls/ModalPopups/TableOfContentsPopup.ascx",
                ID = "TocPopup"
            };
            _tocPopup.Closed += TocPopup_Closed;
            _tocPopup.Width = 521;
            Controls.Add(_tocPopup);
        }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);
            
            // The lines below dereference _profile, so they depend on this callback having set it
            // before it returns.
            Modules.FakeInjection.ForStatePocket(StatePocketKey).With<IOrganizationScopedProfile>(profile =>
            {
                _profile = profile;
            });
            // With the query design panel the inline placeholder wrapper is hidden and the stack
            // controller is told to use the panel instead.
            PlaceholderWrapper.Visible = !_profile.Options.IsUsingQueryDesignPanel();
            TemplateInstanceStackController.UsingQueryDesignPanel = _profile.Options.IsUsingQueryDesignPanel();

            // Binding here recreates the reorder list rows, including the dynamically added edit
            // buttons, early enough for their Click events and the list's delete and reorder
            // events to be raised on postback.
            DataBindReorderList();
            DragDropManager.RegisterDropTarget(divResourceDropTarget, this, true);

            _simpleSlicer = filterPane.SimpleSlicer;
            // The slicer is set up with the pack's own slicer, cast from the resource reference.
            SimpleSlicerController.SetupSlicer(this, _simpleSlicer, (Slicer)ResourceInstance.Slicer);

            _parameters = filterPane.SimpleParameterView;
            SimpleParameterController.SetupParameters(this, _parameters);

            // Each placeholder gets its fixed id and a tooltip shown while it is disabled;
            // pre-render disables the filters and slicers placeholders when there is no current
            // connection.
            filtersPlaceholder.PlaceholderGuid = FiltersPlaceholderGuid;
            filtersPlaceholder.DisabledPlaceholderTip = QueryDesigners.QueryPlaceholders.QueryPlaceholderText.Error_DisabledBasePlaceholder_NoCubeconnection;
            slicersPlaceholder.PlaceholderGuid = SlicersPlaceholderGuid;
            slicersPlaceholder.DisabledPlaceholderTip = QueryDesigners.QueryPlaceholders.QueryPlaceholderText.Error_DisabledBasePlaceholder_NoCubeconnection;
            repeatByPlaceholder.PlaceholderGuid = RepeatByPlaceholderGuid;
            repeatByPlaceholder.DisabledPlaceholderTip = QueryDesigners.QueryPlaceholders.QueryPlaceholderText.Error_DisabledBasePlaceholder_NoCubeconnection;

            // Order matters: the drop-down is filled using the stored connection,
            // UpdateCurrentConnection then settles the connection, and only then are helpers built
            // for it.
            PopulateCubeDropDown();
            UpdateCurrentConnection();
            InitializePlaceholderHelper();

            // Validation runs only on the first load in design mode; a failure switches
            // CurrentConnection to the failing connection and shows the design placeholders.
            if (FirstTimeLoaded && DesiredViewMode == Pelvazo.Web.Core.Resources.ResourceControlType.Design)
            {
                ValidateFiltersAndRepeatBy();
                ControlElementStates.DesignPlaceholdersVisible = true;
            }

            // Outside design mode the placeholders and drop target stay rendered but are hidden
            // with display none.
            var editing = DesiredViewMode == Pelvazo.Web.Core.Resources.ResourceControlType.Design;
            PlaceholderWrapper.Style[HtmlTextWriterStyle.Display] = editing ? "" : "none";
            divResourceDropTarget.Style[HtmlTextWriterStyle.Display] = editing ? "" : "none";
            Controller.ControlType = DesiredViewMode;
            MyOptionProvider.Bind(this);
        }

        private void UpdateCurrentConnection()
        {
            // In the new UI an existing connection is kept; only when none is set is the first
            // queryable accessible connection by caption chosen. Example: Sales and Inventory
            // queryable, Budget not, gives Inventory; no queryable connection leaves it null. The
            // old UI always follows the drop-down selection.
            if (ProfileExtensions.IsUsingNewUI(_profile))
            {
                if (CurrentConnection == null)
                {
                    CurrentConnection = ResourceInstance.AccessibleConnections.Where(c => c.CanQuery()).OrderBy(c => c.BuildCaption()).FirstOrDefault();
                }
            }
            else
            {
                CurrentConnection = DropDownListExtensions.GetSelectedConnection(cubeDropDownList, ResourceInstance);
            }
        }

        protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
        {
            base.OnPreRenderWhenRenderingSafe(e);

            // The filters placeholder is enabled only when a connection exists, and the helper is
            // bound after the enabled state is set.
            filtersPlaceholder.ClientEnabled = CurrentConnection != null;
            _filterPlaceholderHelper.BindPlaceholders();

            // Helper and placeholder are enabled together, only when the user can query the
            // repeat-by connection and it equals the current connection.
            _repeatByPlaceholderHelper.Enabled = repeatByPlaceholder.ClientEnabled = UserHasAccessToRepeatByConnection &&
                                                ResourceInstance.RepeatByConnection.EqualsConnection(CurrentConnection);
            // The access message takes precedence over the mismatch message; when neither applies
            // the tooltip set in OnInitSafe remains.
            if (ResourceInstance.RepeatByConnection != null && !UserHasAccessToRepeatByConnection)
                repeatByPlaceholder.DisabledPlaceholderTip =
                    repeatByPlaceholder.ToolTip =
                        ReportPackText.Error_CannotQueryRepeatByConnectionDetails;
            else if (CurrentConnection != null && !CurrentConnection.EqualsConnection(ResourceInstance.RepeatByConnection))
                repeatByPlaceholder.DisabledPlaceholderTip =
                    repeatByPlaceholder.ToolTip =
                        ReportPackText.Message_RepeatByPlaceholderDisabled;
            _repeatByPlaceholderHelper.BindPlaceholders();

            slicersPlaceholder.ClientEnabled = CurrentConnection != null;
            _slicersPlaceholderHelper.BindPlaceholders();

            // Example: with two invalid resources the names are escaped and joined into
            // "Sales<br/> - Costs" and shown once; the flag stays false until the list has no
            // invalid resource, when it is reset so a later problem is reported again.
            if (InformInvalidResource && InvalidResourcesForCurrentUser.Any())
            {
                InformInvalidResource = false;
                var invalidResources = InvalidResourcesForCurrentUser
                    .Select(r => r.Name.Value.EscapeForHtml())
                    .Join("<br/> - ");
                ShowSimpleMessage(ReportPackText.Title_InvalidResource, ReportPackText.Message_InvalidResource.FormatWith(invalidResources));
            }
            else if (!InformInvalidResource && InvalidResourcesForCurrentUser.None())
                InformInvalidResource = true;
        }

        /// <summary>
        /// Requires a repeat-by connection that is in the pack's accessible connections and can be
        /// queried; a null repeat-by connection gives false.
        /// </summary>
        private bool UserHasAccessToRepeatByConnection => ResourceInstance.RepeatByConnection != null && ResourceInstance.AccessibleConnections.Contains(ResourceInstance.RepeatByConnection) && ResourceInstance.RepeatByConnection.CanQuery();
        #endregion Control and Page Lifecycle


        #region ReportPack reorder list
        // *****************************************************************
        // * ReportPack reorder list
        // *****************************************************************
        protected void ReportPackReorderList_ItemDataBound(object sender, ReorderListItemEventArgs e)
        {
            // Controls are searched recursively because the table sits inside the item's template;
            // a missing table stops binding with an exception.
            var table = MyFindControl("ItemTable", e.Item) as HtmlTable;
            if (table == null)
                throw new InvalidOperationException("Failed to find ItemTable Control in ReorderListItem");
            var itemIcon = MyFindControl("ItemIcon", table) as HtmlImage;
            var itemLabel = MyFindControl("ItemLabel", table) as HtmlGenericControl;
            GenerateReorderListItem(e, itemIcon, itemLabel);

            // itemId lets client script identify the row, and title reuses the label text, so
            // GenerateReorderListItem must fill the label first.
            table.Attributes["itemId"] = ((ReportPackItem)e.Item.DataItem).Id.ToString();
            table.Attributes["title"] = itemLabel.InnerText;
        }

        private void GenerateReorderListItem(ReorderListItemEventArgs e, HtmlImage itemIcon, HtmlGenericControl itemLabel)
        {
            // Each item type gets its own icon and label; only resource and TOC rows get an edit
            // button, and any other type leaves icon and label unset.
            var item = (ReportPackItem)e.Item.DataItem;
            switch (item.ItemType)
            {
                case ReportPackItemType.SectionBreak:
                    itemIcon.Src = ContentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Section_Break_svg);
                    itemLabel.InnerText = ReportPackText.Label_SectionBreak;
                    break;

                case ReportPackItemType.BlankPage:
                    itemIcon.Src = ContentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_ReportPacks_BlankPage_svg);
                    itemLabel.InnerText = ReportPackText.Label_BlankPage;
                    break;

                case ReportPackItemType.Resource:
                    var resourceItem = item as ResourceReportPackItem;
                    Resource itemInstance;
                    // The referenced resource is read while a SystemUserContext is in effect, and
                    // that scope ends as soon as the reference is resolved.
                    using (new SystemUserContext())
                    {
                        itemInstance = resourceItem.ResourceRef.ResourceForRead;
                    }
                    itemLabel.InnerText = itemInstance.Name.Value;
                    // The icon path comes from the view registered for the resource's type, looked
                    // up in ResourceViewIndex.
                    itemIcon.Src = ContentUrlResolver.Create(ResourceViewIndex.Static[itemInstance.Properties.ResourceType].IconPath(itemInstance.Properties));
                    var placeholder = MyFindControl("ItemTemplatePlaceholder", e.Item) as Panel;
                    if (placeholder == null)
                        throw new InvalidOperationException("Failed to find Control Placeholder in ReorderListItem");
                    var button = new ImageButton();
                    button.ImageUrl = ContentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Edit_svg);
                    button.ToolTip = ReportPackText.Label_Edit;
                    // The resource id is stored as an attribute so OpenResource_Click can read it
                    // back from the sender without looking up the row.
                    button.Attributes.Add(ResourceIdAttribute, itemInstance.Id.ToString());
                    button.Style.Add(HtmlTextWriterStyle.Cursor, "pointer");
                    button.Style.Add(HtmlTextWriterStyle.Width, LargeButtonSizeStyle);
                    button.Style.Add(HtmlTextWriterStyle.Height, LargeButtonSizeStyle);
                    button.Click += OpenResource_Click;
                    placeholder.Controls.Add(button);
                    break;

                case ReportPackItemType.TableOfContents:
                    itemIcon.Src = ContentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Table_of_Contents_svg);
                    itemLabel.InnerText = ReportPackText.Label_TOC;
                    // Same template placeholder as for resource rows, but the button opens the TOC
                    // editor and carries no resource id.
                    var tocPlaceholder = MyFindControl("ItemTemplatePlaceholder", e.Item) as Panel;
                    if (tocPlaceholder == null)
                        throw new InvalidOperationException("Failed to find Control Placeholder in ReorderListItem");
                    var tocButton = new ImageButton();
                    tocButton.ImageUrl = ContentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Edit_svg);
                    tocButton.ToolTip = ReportPackText.Label_Edit;
                    tocButton.Style.Add(HtmlTextWriterStyle.Cursor, "pointer");
                    tocButton.Style.Add(HtmlTextWriterStyle.Width, LargeButtonSizeStyle);
                    tocButton.Style.Add(HtmlTextWriterStyle.Height, LargeButtonSizeStyle);
                    tocButton.Click += EditToc_Action;
                    tocPlaceholder.Controls.Add(tocButton);
                    break;
            }
        }

        protected void ReportPackReorderList_ItemDelete(object sender, ReorderListCommandEventArgs e)
        {
            // Clearing the selection when the selected item is deleted keeps the controller from
            // pointing at a missing item.
            if (ResourceInstance.Items[e.Item.ItemIndex].Id == Controller.SelectedReportPackItemId)
                Controller.SelectedReportPackItemId = Guid.Empty;
            ResourceInstance.Items.RemoveAt(e.Item.DataItemIndex);
            // After the removal, global filters and slicers are cleaned up, the list is rebound,
            // and the connection drop-down and current connection are recomputed from the
            // remaining items' accessible connections.
            ResourceInstance.CleanUpGlobalFiltersAndSlicers();
            MyOptionProvider.MarkAsDirty();
            DataBindReorderList();
            ResourceInstance.MarkAsUnsaved();
            PopulateCubeDropDown();
            UpdateCurrentConnection();
            EventManager.Current.InvokeNavigationPaneViewChanged(this, CreateNavigationPaneConfig());
            this.RequestUpdate();
        }

        protected void ReportPackReorderList_ItemReorder(object sender, ReorderListItemReorderEventArgs e)
        {
            // No change is made to Items here; the list is rebound from ResourceInstance.Items and
            // the pack is marked unsaved and the ribbon dirty.
            DataBindReorderList();
            MyOptionProvider.MarkAsDirty();
            ResourceInstance.MarkAsUnsaved();
            this.RequestUpdate();
        }

        private void OpenResource_Click(object sender, EventArgs e)
        {
            // The attribute set in GenerateReorderListItem is parsed back into a Guid and a load
            // request for that resource is raised.
            var resourceId = new Guid(((ImageButton)sender).Attributes[ResourceIdAttribute]);
            EventManager.Current.InvokeLoadResourceRequest(this, new ResourceLoadRequestEventArgs(resourceId));
        }

        public void InsertBlankPage_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            // A blank page is always appended at the end, whatever is selected, and then becomes
            // the selection.
            var blankPage = new BlankPageReportPackItem();
            ResourceInstance.Items.Add(blankPage);
            DataBindReorderList();
            SetSelectedItem(blankPage.Id);
            ResourceInstance.MarkAsUnsaved();
            this.RequestUpdate();
        }

        public void InsertSection_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            var section = new SectionBreakReportPackItem();
            // A new section goes before the selected item, or at the end with no selection.
            // Example: items [A, B, C] with B selected becomes [A, S, B, C] and S is selected.
            if (Controller.SelectedReportPackItem == null) ResourceInstance.Items.Add(section);
            else ResourceInstance.Items.Insert(ResourceInstance.Items.IndexOf(Controller.SelectedReportPackItem), section);
            DataBindReorderList();
            SetSelectedItem(section.Id);
            ResourceInstance.MarkAsUnsaved();
            this.RequestUpdate();
        }

        public void InsertToc_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            var toc = new TocReportPackItem();
            // Placed like a section: before the selected item, or appended when nothing is
            // selected.
            if (Controller.SelectedReportPackItem == null) ResourceInstance.Items.Add(toc);
            else ResourceInstance.Items.Insert(ResourceInstance.Items.IndexOf(Controller.SelectedReportPackItem), toc);
            DataBindReorderList();
            SetSelectedItem(toc.Id);
            ResourceInstance.MarkAsUnsaved();
            this.RequestUpdate();
        }

        public void EditToc_Action(object sender, EventArgs e)
        {
            var tocEntries = new List<GarmeFen.Portal.Controls.UserControls.ModalPopups.TocEntry>();


            // Only resource items from index Controller.TocPosition onward become entries.
            // Example: TocPosition 2 and items [Section, TOC, R1, Blank, R2] gives entries R1 and
            // R2.
            for (int i = Controller.TocPosition; i < ResourceInstance.Items.Count; i++)
            {
                var item = ResourceInstance.Items[i] as ResourceReportPackItem;
                if (item != null)
                    tocEntries.Add(new GarmeFen.Portal.Controls.UserControls.ModalPopups.TocEntry(item.Id, item.ResourceRef.ResourceForRead.Name.Value, item.IncludeInToc, item.CustomTocEntry.Value));
            }

            _tocPopup.Show(new GarmeFen.Portal.Controls.UserControls.ModalPopups.TocDisplayArgs { Entries = tocEntries, Title = ReportPackText.Label_TOC, TitleImagePath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Table_of_Contents_svg });
        }

        private void TocPopup_Closed(object sender, GarmeFen.Portal.Controls.UserControls.ModalPopups.ModalPopupClosedEventArgs e)
        {
            // Only a TOC result with the action EntryComplete is applied; other results leave the
            // items unchanged.
            if (!(e is GarmeFen.Portal.Controls.UserControls.ModalPopups.TocClosedEventArgs args)) return;
            if (args.Action == "EntryComplete")
            {
                foreach (var entry in args.Entries)
                {
                    // Each entry is matched to its pack item by Id and cast to a resource item,
                    // then its inclusion flag and custom text are written back.
                    var packItem = (ResourceReportPackItem)ResourceInstance.Items.Find(item => item.Id == entry.Id);
                    packItem.IncludeInToc = entry.Included;
                    packItem.CustomTocEntry.Value = entry.TocValue;
                }
                ResourceInstance.MarkAsUnsaved();
            }
        }

        public void GroupByRepeats_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            // Flips the flag, then marks the ribbon dirty and switches to the Data tab so the
            // option shows its new state.
            ResourceInstance.GroupByRepeats = !ResourceInstance.GroupByRepeats;
            ResourceInstance.MarkAsUnsaved();
            MyOptionProvider.MarkAsDirty();
            EventManager.Current.InvokeRibbonTabChanged(this, typeof(Portal.OptionItemTypes.Tabs.Data));
        }

        public void Header_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            // The selected item is assumed to be a section break; the popup edits a clone, so the
            // section's header changes only when HeaderPopup_Closed assigns the result.
            var section = (SectionBreakReportPackItem)Controller.SelectedReportPackItem;

            _headerPopup.Show(new GarmeFen.Portal.Controls.UserControls.ModalPopups.RichTextPopupDisplayArgs
            {
                RichTextObject = (RichTextObject)section.Header.ResourceForWrite.Clone(),
                TitleContext = ResourceInstance,
                Title = ReportPackText.Label_Header,
                ThemeManager = PortalThemeManager.Current
            });
        }

        public void Footer_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            // As with the header, a clone of the footer is edited and the original is replaced
            // only in FooterPopup_Closed.
            var section = (SectionBreakReportPackItem)Controller.SelectedReportPackItem;

            _footerPopup.Show(new GarmeFen.Portal.Controls.UserControls.ModalPopups.RichTextPopupDisplayArgs
            {
                RichTextObject = (RichTextObject)section.Footer.ResourceForWrite.Clone(),
                TitleContext = ResourceInstance,
                Title = ReportPackText.Label_Footer,
                ThemeManager = PortalThemeManager.Current
            });
        }

        private void HeaderPopup_Closed(object sender, GarmeFen.Portal.Controls.UserControls.ModalPopups.ModalPopupClosedEventArgs e)
        {
            if (!(e is GarmeFen.Portal.Controls.UserControls.ModalPopups.RichTextPopupClosedEventArgs args)) return;
            // TextSelected stores the returned object as the new header and TextRemoved replaces
            // it with an empty RichTextObject; any other action leaves it unchanged. The change
            // goes to whichever item is selected when the popup closes.
            if (e.Action == "TextSelected")
            {
                ((SectionBreakReportPackItem)Controller.SelectedReportPackItem).Header = new ResourceReference<RichTextObject>(args.RichTextObject);
                ResourceInstance.MarkAsUnsaved();
            }
            if (e.Action == "TextRemoved")
            {
                ((SectionBreakReportPackItem)Controller.SelectedReportPackItem).Header = new ResourceReference<RichTextObject>(new RichTextObject());
                ResourceInstance.MarkAsUnsaved();
            }
        }

        private void FooterPopup_Closed(object sender, GarmeFen.Portal.Controls.UserControls.ModalPopups.ModalPopupClosedEventArgs e)
        {
            if (!(e is GarmeFen.Portal.Controls.UserControls.ModalPopups.RichTextPopupClosedEventArgs args)) return;
            // Same rules as the header: TextSelected stores the result, TextRemoved stores an
            // empty object, anything else does nothing.
            if (e.Action == "TextSelected")
            {
                ((SectionBreakReportPackItem)Controller.SelectedReportPackItem).Footer = new ResourceReference<RichTextObject>(args.RichTextObject);
                ResourceInstance.MarkAsUnsaved();
            }
            if (e.Action == "TextRemoved")
            {
                ((SectionBreakReportPackItem)Controller.SelectedReportPackItem).Footer = new ResourceReference<RichTextObject>(new RichTextObject());
                ResourceInstance.MarkAsUnsaved();
            }
        }

        public void PageNumbering_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            // The option value is parsed into the PageNumbering enum and stored on the selected
            // section break; a non-None choice may warn before the ribbon is refreshed.
            var option = EnumTypeHelper.ToEnum<PageNumbering>(e.Item.Value);
            ((SectionBreakReportPackItem)Controller.SelectedReportPackItem).PageNumbering = option;
            if (option != PageNumbering.None)
                NotifyIfPageNumbersWontPrint();
            ResourceInstance.MarkAsUnsaved();
            MyOptionProvider.MarkAsDirty();
            EventManager.Current.InvokeRibbonTabChanged(this, typeof(Portal.OptionItemTypes.Tabs.SectionOptions));
        }

        private void NotifyIfPageNumbersWontPrint()
        {
            // Example: a section at index 1 with TocPosition 3 sits before that position, so the
            // message naming the table of contents is shown.
            if (ResourceInstance.Items.IndexOf(Controller.SelectedReportPackItem) < Controller.TocPosition)
                ShowSimpleMessage(ReportPackText.Title_PageNumbersWontDisplay, ReportPackText.Message_PageNumbersWontDisplay.FormatWith(ReportPackText.Label_TOC));
        }

        public void PrintOrientationPortrait_Action(object sender, EventArgs e)
        {
            SetPrintOrientationOnToc(PrintPageOrientation.Portrait);
        }

        public void PrintOrientationLandscape_Action(object sender, EventArgs e)
        {
            SetPrintOrientationOnToc(PrintPageOrientation.Landscape);
        }

        /// <summary>
        /// Both orientation actions end here; the selected item is assumed to be a TOC item, and
        /// the TableOfContents tab is refreshed.
        /// </summary>
        private void SetPrintOrientationOnToc(PrintPageOrientation orientation)
        {
            ((TocReportPackItem)Controller.SelectedReportPackItem).PrintSettings.Orientation = orientation;
            ResourceInstance.MarkAsUnsaved();
            MyOptionProvider.MarkAsDirty();
            EventManager.Current.InvokeRibbonTabChanged(this, typeof(Portal.OptionItemTypes.Tabs.TableOfContents));
        }

        public void PrintMargins_Action(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            // The popup starts from the selected TOC item's current margins;
            // PrintMarginsPopup_Closed writes them back only for MarginsSelected.
            _printMarginsPopup.Show(new GarmeFen.Portal.Controls.UserControls.ModalPopups.MarginDisplayArgs { Margins = ((TocReportPackItem)Controller.SelectedReportPackItem).PrintSettings.Margins });
        }

        private void PrintMarginsPopup_Closed(object sender, GarmeFen.Portal.Controls.UserControls.ModalPopups.ModalPopupClosedEventArgs e)
        {
            if (!(e is GarmeFen.Portal.Controls.UserControls.ModalPopups.MarginsClosedEventArgs args)) return;
            if (args.Action == "MarginsSelected")
            {
                ((TocReportPackItem)Controller.SelectedReportPackItem).PrintSettings.Margins = args.Margins;
                ResourceInstance.MarkAsUnsaved();
            }
        }

        public void PrintPageSizeA3_Click(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            SetSelectedTocPageSize(PrintPageSize.A3);
        }

        public void PrintPageSizeA4_Click(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            SetSelectedTocPageSize(PrintPageSize.A4);
        }

        public void PrintPageSizeA5_Click(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            SetSelectedTocPageSize(PrintPageSize.A5);
        }

        public void PrintPageSizeLegal_Click(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            SetSelectedTocPageSize(PrintPageSize.Legal);
        }

        public void PrintPageSizeLetter_Click(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            SetSelectedTocPageSize(PrintPageSize.Letter);
        }

        /// <summary>
        /// Each page size action calls this with its size; it writes to the selected TOC item's
        /// print settings and refreshes the TableOfContents tab.
        /// </summary>
        private void SetSelectedTocPageSize(PrintPageSize size)
        {
            ((TocReportPackItem)Controller.SelectedReportPackItem).PrintSettings.PageSize = size;
            ResourceInstance.MarkAsUnsaved();
            MyOptionProvider.MarkAsDirty();
            EventManager.Current.InvokeRibbonTabChanged(this, typeof(Portal.OptionItemTypes.Tabs.TableOfContents));
        }

        protected void CubeDropDownList_SelectionChanged(object sender, EventArgs e)
        {
            // The connection changes only when no template instance editor is open; otherwise the
            // drop-down is set back to the current connection so it cannot drift from the view
            // state.
            if (TemplateInstanceStackController.TemplateInstanceEditors.None())
                CurrentConnection = DropDownListExtensions.GetSelectedConnection(cubeDropDownList, ResourceInstance);
            else
                cubeDropDownList.SelectedValue = DropDownListExtensions.ConnectionDropDownValue(CurrentConnection);
            EventManager.Current.InvokeNavigationPaneViewChanged(this, CreateNavigationPaneConfig());
            this.RequestUpdate();
        }
        #endregion ReportPack reorder list


        #region Drag 'n' drop
        // *****************************************************************
        // * Drag 'n' drop
        // *****************************************************************
        public string AcceptSelector => "." + DragDropManagerControl.DragHelperCssClasses.Resources;

        public void DropHandler(object sender, DropEventArgs e)
        {
            // Each dropped id is read for the current user; only resources with print settings
            // that are not reporting services reports become items. Example: three ids with one
            // qualifying add just that one, which becomes the selection.
            var reportItems = e.ResourceIds
                .Where(id =>
                {
                    var resource = SecureResourceService.Static.GetResourceForRead(id, User.CurrentUser);
                    return resource is IHasPrintSettings && !(resource is Resources.ReportingServicesReports.ReportingServicesReport);
                })
                .Select(id => new ResourceReportPackItem(id))
                .ToList();

            // When no dropped id qualifies nothing is added and a message is shown; a partial
            // match adds the qualifying ids without a message.
            if (reportItems.Any())
            {
                reportItems.ForEach(item => ResourceInstance.Items.Add(item));
                DataBindReorderList();
                SetSelectedItem(reportItems.Last().Id);
                ResourceInstance.MarkAsUnsaved();
                PopulateCubeDropDown();
                UpdateCurrentConnection();
                EventManager.Current.InvokeNavigationPaneViewChanged(this, CreateNavigationPaneConfig());
            }
            else
            {
                ShowSimpleMessage(ReportPackText.Title_CannotAdd, ReportPackText.Message_CannotAdd);
            }
            this.RequestUpdate();
        }
        #endregion Drag 'n' drop


        #region ClientSide event handlers
        // *****************************************************************
        // * ClientSide event handlers
        // *****************************************************************
        public override Type DefaultRibbonTab
        {
            // Insert is also the fallback tab of ReportPackItemRibbonTab for items of no known
            // type and for no selection.
            get { return typeof(Portal.OptionItemTypes.Tabs.Insert); }
        }
        #endregion ClientSide event handlers


        #region Private and Protected Methods
        // *****************************************************************
        // * Private and Protected Methods
        // *****************************************************************
        internal override void PopulateControlValues()
        {
        }

        /// <summary>
        /// The base view state is cast to the report pack's own state, which holds the current
        /// connection and the query design.
        /// </summary>
        private ReportPackViewState ReportPackViewState => (ReportPackViewState)ResourceViewState;

        private void DataBindReorderList()
        {
            // The selection is cleared only when invalid items were removed and the selected one
            // was among them, so binding never reapplies a missing id.
            if (ResourceInstance.RemoveInvalidItems() > 0)
                if (!ResourceInstance.Items.Exists(item => item.Id == Controller.SelectedReportPackItemId))
                    Controller.SelectedReportPackItemId = Guid.Empty;

            ReportPackReorderList.DataSource = ResourceInstance.Items;
            ReportPackReorderList.DataKeyField = "Id";
            // Rows are keyed by item Id; after binding the selected row's CSS class is restored,
            // since binding rebuilds the rows.
            ReportPackReorderList.DataBind();

            if (Controller.SelectedReportPackItemId != Guid.Empty)
                SetSelectedItem(Controller.SelectedReportPackItemId);
        }


        /// <summary>
        /// Depth-first search returning the first control with the id in pre-order, the given
        /// control itself first; null when nothing matches.
        /// </summary>
        private static Control MyFindControl(string id, Control control)
        {
            if (control.ID == id)
                return control;
            else
                return control.Controls
                .Cast<Control>()
                .Select(ctrl => MyFindControl(id, ctrl))
                .NotNull()
                .FirstOrDefault();
        }

        private void SetSelectedItem(Guid reportPackItemId)
        {
            // Old type and first-section flag are read before the id changes, since both are
            // compared with the new selection below.
            var currentItemType = Controller.SelectedReportPackItem?.GetType();
            var oldSelectedSectionItemIsFirstSection = SelectedSectionItemIsFirstSection;
            // Row i is assumed to show Items[i], which holds right after DataBindReorderList; only
            // the matching row gets the selected class.
            for (int i = 0; i < ResourceInstance.Items.Count; i++)
            {
                ReportPackReorderList.Items[i].CssClass = ResourceInstance.Items[i].Id == reportPackItemId ? "reorderListItemSelected" : "";
            }
            Controller.SelectedReportPackItemId = reportPackItemId;
            // Example: moving from a blank page to a resource changes the type, so the ribbon
            // updates; moving between two later sections keeps the type and neither is first, so
            // it does not.
            bool updateRibbon = oldSelectedSectionItemIsFirstSection || SelectedSectionItemIsFirstSection || Controller.SelectedReportPackItem?.GetType() != currentItemType;
            if (updateRibbon)
            {
                MyOptionProvider.MarkAsDirty();
                EventManager.Current.InvokeRibbonTabChanged(this, ReportPackItemRibbonTab(Controller.SelectedReportPackItem));
            }
        }

        private Type ReportPackItemRibbonTab(ReportPackItem reportPackItem)
        {
            // Resource and blank page items use Insert, section breaks SectionOptions and TOC
            // items TableOfContents; null or any other type falls to DefaultRibbonTab.
            if (reportPackItem is ResourceReportPackItem) return typeof(Portal.OptionItemTypes.Tabs.Insert);
            if (reportPackItem is SectionBreakReportPackItem) return typeof(Portal.OptionItemTypes.Tabs.SectionOptions);
            if (reportPackItem is TocReportPackItem) return typeof(Portal.OptionItemTypes.Tabs.TableOfContents);
            if (reportPackItem is BlankPageReportPackItem) return typeof(Portal.OptionItemTypes.Tabs.Insert);
            return DefaultRibbonTab;
        }

        private void InitializePlaceholderHelper()
        {
            // Runs first so the repeat-by connection is settled, and its sets cleared if
            // unreachable, before any helper reads it.
            EnsureRepeatByConnection();

            // Full construction and registration with the query design happen only on first load
            // while no helper exists; a second call in that request, or any postback, takes the
            // else branch and rebuilds from state pockets.
            if (FirstTimeLoaded && _filterPlaceholderHelper == null)
            {
                _filterPlaceholderHelper = new FilterCollectionPlaceholderHelper
                                               (ResourceInstance.Filters,
                                                FiltersStatePocket,
                                                CurrentConnection,
                                                TemplateInstanceStack.Controller,
                                                ResourceInstance.PlaceholderSizes);
                var filterGuid = _filterPlaceholderHelper.AddFilterQueryPlaceholder(filtersPlaceholder);

                _repeatByPlaceholderHelper = new ReportPackRepeatByPlaceholderHelper(
                                                 ResourceInstance,
                                                 StatePocket,
                                                 RepeatByStatePocket,
                                                 ResourceInstance.RepeatByConnection,
                                                 TemplateInstanceStackController, 
                                                 ResourceInstance.PlaceholderSizes);
                var repeatByGuid = _repeatByPlaceholderHelper.AddFilterQueryPlaceholder(repeatByPlaceholder);

                _slicersPlaceholderHelper = new SlicerQueryPlaceholderHelper(
                    CurrentSlicer,
                    SlicerStatePocket,
                    CurrentConnection,
                    TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes);
                var layerGuid = _slicersPlaceholderHelper.AddLayersQueryPlaceholder(slicersPlaceholder);
                _slicersPlaceholderHelper.RebuildOptionItemsOnChange = true;

                // The three helpers are registered with the query design under their captions,
                // tied to the stack controller's state pocket key.
                ReportPackViewState.QueryDesign
                    .SetStackControllerStatePocketKey(TemplateInstanceStackController.StatePocket.StatePocketKey)
                    .AddPlaceholder(_filterPlaceholderHelper, filterGuid, ResourceControlText.Label_Filters, null, null)
                    .AddPlaceholder(_slicersPlaceholderHelper, layerGuid, ResourceControlText.Label_Slicers, null, null)
                    .AddPlaceholder(_repeatByPlaceholderHelper, repeatByGuid, ReportPackText.Label_RepeatBy, null, null);
            }
            else
            {
                // On postback the helpers come back from their state pockets and are pointed at
                // the current filters, repeat-by connection and slicer.
                _filterPlaceholderHelper = new FilterCollectionPlaceholderHelper(FiltersStatePocket);
                _filterPlaceholderHelper.UpdateQueryPlaceholders(filtersPlaceholder);
                _filterPlaceholderHelper.SetFilter(ResourceInstance.Filters, CurrentConnection);

                _repeatByPlaceholderHelper = new ReportPackRepeatByPlaceholderHelper(RepeatByStatePocket);
                _repeatByPlaceholderHelper.Connection = ResourceInstance.RepeatByConnection;
                _repeatByPlaceholderHelper.UpdateQueryPlaceholders(repeatByPlaceholder);

                _slicersPlaceholderHelper = new SlicerQueryPlaceholderHelper(SlicerStatePocket);
                _slicersPlaceholderHelper.ResourceReference = CurrentSlicer;
                _slicersPlaceholderHelper.Connection = CurrentConnection;
                // With a slicer the query is its available sets for the current connection's key;
                // without one an empty SlicerQuery is used.
                _slicersPlaceholderHelper.Query = CurrentSlicer != null ? CurrentSlicer.ResourceForWrite.GetAvailableSetQuery(CurrentConnection.Key()) : new Pelvazo.Olap.Query.SlicerQuery();
                _slicersPlaceholderHelper.UpdateQueryPlaceholders(slicersPlaceholder);
            }
        }

        private void PopulateCubeDropDown()
        {
            // Fills the connections with the current one selected; the selector is hidden when
            // there is at most one accessible connection.
            cubeDropDownList.PopulateCubeConnections(ResourceInstance.AccessibleConnections, CurrentConnection);
            cubeSelection.Style[HtmlTextWriterStyle.Display] = ResourceInstance.AccessibleConnections.CountExceeds(1) ? string.Empty : "none";
        }

        protected override void OnPreRenderSafe(EventArgs e)
        {
            base.OnPreRenderSafe(e);
            // Repopulating first means the prefix below is applied to fresh items and not added
            // twice to text from an earlier step.
            PopulateCubeDropDown();
            PrefixCubeDropdownRepeatByItem();
        }

        private void PrefixCubeDropdownRepeatByItem()
        {
            // Only when repeat-by has sets is its connection's drop-down entry prefixed, so the
            // user sees which connection drives the repeat.
            if (ResourceInstance.RepeatByConnection != null && ResourceInstance.RepeatBy.Sets.Any())
            {
                var cubeItem = cubeDropDownList.Items.FindByValue(DropDownListExtensions.ConnectionDropDownValue(ResourceInstance.RepeatByConnection));
                if (cubeItem != null)
                    cubeItem.Text = ReportPackText.Label_SlicingConnection + " " + cubeItem.Text;
            }
        }

        /// <summary>
        /// Evaluated lazily on each use: usable referenced resources with cube connections where
        /// any accessible connection has invalid server connection info.
        /// </summary>
        private IEnumerable<Resource> InvalidResourcesForCurrentUser => ResourceInstance.Items.OfType<ResourceReportPackItem>()
                                                                                     .Where(i => i.ResourceRef.IsUsable)
                                                                                     .Select(i => i.ResourceRef.ResourceForRead)
                                                                                     .OfType<IHasCubeConnections>()
                                                                                     .Where(c => c.AccessibleConnections.NotNull().Any(s => !s.ServerConnectionInfo.IsValid))
                                                                                     .Cast<Resource>();

        private void EnsureRepeatByConnection()
        {
            // Sets the user cannot query are cleared and an error is shown; then, with no sets,
            // the repeat-by connection simply follows CurrentConnection. Example: an unreachable
            // repeat-by connection loses its sets and becomes the current connection.
            if (ResourceInstance.RepeatBy.Sets.Any() && !UserHasAccessToRepeatByConnection)
            {
                ResourceInstance.RepeatBy.Sets.Clear();
                MyOptionProvider.MarkAsDirty();
                this.RequestUpdate();
                DisplayErrorMessage(ReportPackText.Error_CannotQueryRepeatByConnection, ReportPackText.Error_CannotQueryRepeatByConnectionDetails);
            }

            if (ResourceInstance.RepeatBy.Sets.None())
                ResourceInstance.RepeatByConnection = CurrentConnection;
        }

        private void ValidateFiltersAndRepeatBy()
        {
            // Declared outside the try so the catch knows which connection was validated when it
            // failed; the first failure ends the loop.
            ICubeConnectionInfo connection = null;
            try
            {
                foreach (ICubeConnectionInfo c in ResourceInstance.AccessibleConnections)
                {
                    connection = c;

                    var availableSets = ResourceInstance.Filters.ForConnection(connection);
                    if (availableSets.Sets.Any())
                        QueryHelper.ValidateSetList(availableSets, connection);
                }
            }
            catch (QueryPartDiagnosisException ex)
            {
                HandleQueryValidationFailure(connection);
                EventManager.Current.InvokeQueryError(this, ex);
            }
            // Repeat-by is validated in its own try, so a filter failure does not skip it.
            if (ResourceInstance.RepeatBy.Sets.Any())
            {
                try
                {
                    QueryHelper.ValidateSetList(ResourceInstance.RepeatBy, ResourceInstance.RepeatByConnection);
                }
                catch (QueryPartDiagnosisException ex)
                {
                    HandleQueryValidationFailure(ResourceInstance.RepeatByConnection);
                    EventManager.Current.InvokeQueryError(this, ex);
                }
            }
        }

        private void HandleQueryValidationFailure(ICubeConnectionInfo connection)
        {
            // Setting the connection rebuilds helpers on postback; the explicit call also covers
            // first load, when the setter does not.
            CurrentConnection = connection;
            InitializePlaceholderHelper();
            ControlElementStates.DesignPlaceholdersVisible = true;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument == "Select")
            {
                // The hidden field is filled by client script; an empty id leaves the selection
                // unchanged but still requests an update, and a malformed value makes the Guid
                // constructor throw.
                var reportPackItemId = new Guid(selectedId.Value);
                if (reportPackItemId != Guid.Empty)
                {
                    SetSelectedItem(reportPackItemId);
                }
                this.RequestUpdate();
            }
        }
        #endregion Private and Protected Methods


        #region Client-side script descriptor implementation
        // ****************************************************************
        // * Client-side script descriptor implementation
        // ************************************************************
        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // InitialQueryActions is serialized when this is read, so actions from
                // ExposeFaultyQueryPart must be added before rendering asks for the descriptor.
                var descriptor = new ExtractableScriptControlDescriptor(typeof(ReportPackView).FullName, ClientID);
                descriptor.AddProperty("SlicerId", _simpleSlicer.ClientID);
                descriptor.AddProperty("TemplateInstanceStackId", TemplateInstanceStack.ClientID);
                descriptor.AddProperty("DropTargetId", divResourceDropTarget.ClientID);
                descriptor.AddProperty("DropAcceptSelector", AcceptSelector);
                descriptor.AddProperty("SelectedIdFieldId", selectedId.ClientID);
                descriptor.AddProperty("PopulateDropDownInfo", DropDownListExtensions.GetPopulateDropDownInfo(ResourceInstance.AccessibleConnections, CurrentConnection));
                descriptor.AddScriptProperty("InitialQueryActions", _initialQueryActions.AsEnumerable().PelvazoToClientJson());

                return descriptor;
            }
        }
        #endregion Client-side script descriptor implementation


        #region IMultipleConnectionView implementation
        // ****************************************************************
        // * IMultipleConnectionView implementation
        // ****************************************************************
        public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

        /// <summary>
        /// A faulty part is looked for in repeat-by first; otherwise each accessible connection is
        /// made current in turn and its filter and slicer helpers are searched, which leaves
        /// CurrentConnection on the connection where the part is found, or else on the last one.
        /// </summary>
        public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
        {
            // With the query design panel, diagnosis actions are queued for the client; without it
            // the stack controller exposes the part at once.
            if (QueryPart.FindQueryPart(ResourceInstance.RepeatBy.ToEnumerable(), diagnosis.FaultyQueryPartId) != null)
            {
                if (_profile.Options.IsUsingQueryDesignPanel())
                {
                    _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(_repeatByPlaceholderHelper, diagnosis));
                }
                else
                {
                    TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _repeatByPlaceholderHelper);
                }
            }
            else
            {
                foreach (ICubeConnectionInfo v in ResourceInstance.AccessibleConnections)
                {
                    // Each iteration makes the connection current and rebuilds the helpers so the
                    // search sees that connection's filters and slicer.
                    CurrentConnection = v;
                    InitializePlaceholderHelper();
                    if (_filterPlaceholderHelper.FindQueryPart(diagnosis.FaultyQueryPartId) != null)
                    {
                        if (_profile.Options.IsUsingQueryDesignPanel())
                        {
                            _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(_filterPlaceholderHelper, diagnosis));
                        }
                        else
                        {
                            TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _filterPlaceholderHelper);
                        }
                        break;
                    }
                    else if (_slicersPlaceholderHelper.FindQueryPart(diagnosis.FaultyQueryPartId) != null)
                    {
                        if (_profile.Options.IsUsingQueryDesignPanel())
                        {
                            _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(_slicersPlaceholderHelper, diagnosis));
                        }
                        else
                        {
                            TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, _slicersPlaceholderHelper);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Always true, so placeholders can be shown and hidden for this view.
        /// </summary>
        public bool AllowTogglePlaceholders => true;

        public override void UpdateResource()
        {
            base.UpdateResource();
            // After the base update, global filters and slicers are cleaned up, as after an item
            // is deleted.
            ResourceInstance.CleanUpGlobalFiltersAndSlicers();
        }

        public override NavigationPaneConfig CreateNavigationPaneConfig()
        {
            var config = base.CreateNavigationPaneConfig();
            // On first load the resource explorer pane is made active, presumably so resources can
            // be dragged in; later requests keep the base choice.
            if (FirstTimeLoaded)
                config.ActivePane = NavigationPaneView.ResourceExplorerPane;
            return config;
        }
        #endregion IMultipleConnectionView implementation
    }
}
