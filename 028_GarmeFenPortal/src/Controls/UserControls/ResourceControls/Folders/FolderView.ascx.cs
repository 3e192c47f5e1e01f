/*
 * Shows the contents of a folder resource in a DevExpress grid and runs the folder's ribbon
 * actions: delete, cut, copy, paste, rename, file upload, import and opening resolution panes. On
 * init, RunInjection fills the service fields, the option provider is bound, and OnDataBinding
 * loads the visible child resources, plus a ".." row for the parent when allowed, into the grid.
 * Ribbon handlers read the grid selection through SelectedResourceIds, which filters out the
 * parent folder's id. Actions that need confirmation show a modal popup and finish in that popup's
 * Closed handler, so values needed across that round trip, the uploaded blob and the chosen paste
 * conflict resolution, are kept in the StatePocket. Most actions that change the folder end with
 * RefreshFolderContents, which rebinds the grid and clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Web.ASPxGridView;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.FrameworkScripts;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders
{
    /// <summary>
    /// Folder control. It depends on the injected service fields, so RunInjection has to run in
    /// OnInitSafe before any data binding or ribbon handler touches them.
    /// </summary>
    public class FolderView : InteractiveResourceControl<Folder>
    {
        /// <summary>
        /// Confirmation popups are created in CreateChildControls and wired to their Closed
        /// handlers there. The delete popup asks Yes/No before DeleteResourcesWithoutPrompting
        /// runs.
        /// </summary>
        private ModalPopupContainer _confirmDeletePopup;
        /// <summary>
        /// Shown by LaunchConflictsPopup when a paste hits resources with the same name. Its Closed
        /// handler sets the conflict resolution and retries the paste.
        /// </summary>
        private ModalPopupContainer _confirmReplacePastePopup;
        /// <summary>
        /// Shown when an uploaded file's name matches an existing resource in this folder. It asks
        /// for a replace or only reports the clash.
        /// </summary>
        private ModalPopupContainer _confirmReplaceUploadPopup;
        private ModalPopupContainer _resourceRenamePopup;
        /// <summary>
        /// Option keys for the paste conflict popup. LaunchConflictsPopup adds them as buttons, and
        /// SetPasteOptionFromConflictPopup maps the clicked key back to a ConflictResolution.
        /// </summary>
        private const string ResolveManuallyAction = "ResolveManually";
        private const string ReplaceAction = "Replace";
        private const string SkipAction = "Skip";
        private const string RenameAction = "Rename";
        /// <summary>
        /// StatePocket key under which SelectedConflictResolution is stored between paste attempts.
        /// </summary>
        private const string ConflictResolutionKey = "ConflictResolution";
        /// <summary>
        /// Prefix stripped from uploaded .xaml files in OnFileUploadComplete when their first three
        /// bytes equal it.
        /// </summary>
        private static readonly byte[] Bom = { 0xEF, 0xBB, 0xBF };

        protected Upload ImportUpload;
        protected Upload FileUpload;
        protected Panel EmptyTemplatePanel;
        protected System.Web.UI.WebControls.Image Image1;
        protected System.Web.UI.HtmlControls.HtmlTableRow GettingStartNewResourcesRow;
        protected ASPxGridView FolderItemGridViewDX;

        /// <summary>
        /// Returned through ResourceStyleSheets, so this control adds no style sheets of its own.
        /// </summary>
        public static IEnumerable<string> StyleSheets
        {
            get { return Array.Empty<string>(); }
        }

        /// <summary>
        /// Resolves ten services scoped to this control's StatePocketKey and stores them in the
        /// private fields at the end of the class. Every member that uses one of those fields
        /// assumes this has already run.
        /// </summary>
        private void RunInjection()
        {
            Modules.FakeInjection
                .ForStatePocket(StatePocketKey)
                .With<ISessionStateClipboard,
                    IDeleteResourceMessageFactory,
                    IResourceTypeInfoManager,
                    IResourceRepository,
                    Pelvazo.Web.Core.Resources.IFavoritesRepository,
                    IUserActionLogger,
                    Organization,
                    ResolutionPaneFactory,
                    IResourceVisibilityFilters,
                    IResourceContentUrlHelper>((clipboard,
                        deleteResourceMessageFactory,
                        resourceTypeInfoManager,
                        resourceRepository,
                        favoritesRepository,
                        userActionLogger,
                        organization,
                        resolutionPaneFactory,
                        resourceVisibilityFilters,
                        resourceContentUrlHelper) =>
                    {
                        _clipboard = clipboard;
                        _deleteResourceMessageFactory = deleteResourceMessageFactory;
                        _resourceTypeInfoManager = resourceTypeInfoManager;
                        _resourceRepository = resourceRepository;
                        _favoritesRepository = favoritesRepository;
                        _userActionLogger = userActionLogger;
                        _organization = organization;
                        _resolutionPaneFactory = resolutionPaneFactory;
                        _resourceVisibilityFilters = resourceVisibilityFilters;
                        _resourceContentUrlHelper = resourceContentUrlHelper;
                    });
        }

        /// <summary>
        /// Anonymous object of ribbon option ids, handed to the client script as the "RibbonItems"
        /// property in ScriptControlDescriptor.
        /// </summary>
        private readonly static object RibbonItems = new
        {
            Delete = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Delete>(),
            Cut = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Cut>(),
            Copy = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Copy>(),
            Paste = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Paste>(),
            Export = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Export>(),
            Rename = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Rename>(),
            Summary = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Summary>(),
            Compare = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Compare>(),
            Properties = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Properties>(),
            Security = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Security>(),
            ReviewCalculations = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.ReviewCalculations>(),
            Validate = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.Validate>(),
            ChangeConnection = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.ChangeConnection>(),
            MissingMembers = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.MissingMembers>(),
            MapResources = PelvazoOptionItemBase.OptionId<OptionItemTypes.Folder.MapResources>(),
        };

        /// <summary>
        /// Builds the grid's rows. The children are materialized into a list first, so the ".." row
        /// can be inserted at index 0 and OnColumnSort can later cast the DataSource back to IList.
        /// OrderHelper then gets each row's position: with a parent row and three children it gets
        /// 0 and they get 1, 2 and 3.
        /// </summary>
        private IEnumerable<FolderViewItem> GetFolderItems()
        {
            IList<FolderViewItem> items = GetChildItems().ToList();
            if (ShowParentFolder())
            {
                items.Insert(0, new FolderViewItem(ContentUrlResolver, ResourceInstance.Parent.Properties) { Name = ".." });
            }

            items.ForEach((item, index) => item.OrderHelper = index);
            return items;
        }

        /// <summary>
        /// Returns the child resources the current filters allow, both accessible and visible. They
        /// are ordered first by the position the parent type's ChildTypeOrder gives their resource
        /// type, then by name within each type. The result is lazy and only runs when
        /// GetFolderItems calls ToList.
        /// </summary>
        private IEnumerable<FolderViewItem> GetChildItems()
        {
            var parentTypeInfo = _resourceTypeInfoManager.GetTypeInfo(ResourceInstance.GetType());
            return ResourceInstance.GetChildResourceProperties()
                .Select(properties => new { properties, type = _resourceTypeInfoManager.GetType(properties.ResourceType) })
                .Where(a => _resourceVisibilityFilters.CanAccess(a.properties) && _resourceVisibilityFilters.IsVisible(a.properties))
                .OrderBy(a => parentTypeInfo.ChildTypeOrder(a.type))
                .ThenBy(a => a.properties.Name.Value)
                .Select(a => new FolderViewItem(ContentUrlResolver, a.properties));
        }

        /// <summary>
        /// The ".." row needs a parent the current user can open. If that parent is the
        /// organization's personal folders folder, it only shows when the user's profile option
        /// ViewPersonalFolders is on.
        /// </summary>
        private bool ShowParentFolder()
        {
            return  ResourceInstance.Parent != null
                    && SecurityService.CanOpen(ResourceInstance.Parent, User.CurrentUser)
                    && (ResourceInstance.Parent.Id != _organization.PersonalFoldersFolder.Id
                        || Profile.CurrentOptions.ViewPersonalFolders);
        }

        /// <summary>
        /// Kept in the StatePocket, not a field, because the replace-upload popup's Closed handler
        /// needs the blob on a later request than the upload. A cast failure throws if the key
        /// holds anything other than a Resource.
        /// </summary>
        private Resource UploadedBlob
        {
            get => (Resource)StatePocket["UploadedBlob"];
            set => StatePocket["UploadedBlob"] = value;
        }

        /// <summary>
        /// The "as" cast gives null when nothing is stored or the stored value is not a
        /// ConflictResolution. AttemptToPaste then calls Paste without a resolution.
        /// </summary>
        private ConflictResolution? SelectedConflictResolution
        {
            get => StatePocket[ConflictResolutionKey] as ConflictResolution?;
            set => StatePocket[ConflictResolutionKey] = value;
        }

        protected override Pelvazo.UI.OptionItems.IOptionProvider OptionProvider
        {
            get
            {
                return MyOptionProvider;
            }
        }

        /// <summary>
        /// Looks up the option provider registered for this control's StatePocket key. OnInitSafe
        /// binds it to this control, and the handlers that change data call MarkAsDirty on it.
        /// </summary>
        private FolderViewOptionProvider MyOptionProvider
        {
            get
            {
                return OptionProviderService.FromStatePocketKey<FolderViewOptionProvider>(StatePocket.StatePocketKey);
            }
        }

        public override Type DefaultRibbonTab
        {
            get
            {
                return typeof(Portal.OptionItemTypes.Tabs.Folder);
            }
        }

        /// <summary>
        /// Looked up for the current page on each use, not cached.
        /// </summary>
        private static MultipaneViewController MultipaneViewController
            => MultipaneViewController.ForPageKey(PageKey.Current);

        /// <summary>
        /// Ids come from the grid's "Id" key field of the selected rows. IsSelectable drops the
        /// parent folder's id, so a selected ".." row never reaches a ribbon action.
        /// </summary>
        public IEnumerable<Guid> SelectedResourceIds => FolderItemGridViewDX.GetSelectedFieldValues("Id").Cast<Guid>().Where(IsSelectable);

        /// <summary>
        /// Loads each selected resource with the current user's read rights. Ids that come back
        /// null, such as deleted or unreadable resources, are dropped by NotNull rather than
        /// throwing.
        /// </summary>
        private IEnumerable<Resource> SelectedResources => SelectedResourceIds
            .Select(resourceId => SecureResourceService.Static.GetResourceForRead(resourceId, User.CurrentUser))
            .NotNull();

        private IEnumerable<ResourceProperties> SelectedResourceProperties => SelectedResourceIds
            .Select(resourceId => SecureResourceService.Static.GetResourceProperties(resourceId, User.CurrentUser))
            .NotNull();

        /// <summary>
        /// Five popups are created here: delete, paste replace, upload replace, rename and update
        /// data source. Each is added to Controls so its Closed event can be raised on the postback
        /// that closes it.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            _confirmDeletePopup = new ModalPopupContainer() { ControlType = typeof(SimpleMessageBox), ID = "ConfirmDeletePopup" };

            _confirmDeletePopup.Closed += ConfirmDeletePopup_Closed;
            Controls.Add(_confirmDeletePopup);

            _confirmReplacePastePopup = new ModalPopupContainer() { ControlType = typeof(SimpleMessageBox), ID = "ConfirmReplacePastePopup" };
            _confirmReplacePastePopup.Closed += ConfirmReplacePastePopup_Closed;
            Controls.Add(_confirmReplacePastePopup);

            _confirmReplaceUploadPopup = new ModalPopupContainer() { ControlType = typeof(SimpleMessageBox), ID = "ConfirmReplaceUploadPopup" };
            _confirmReplaceUploadPopup.Closed += ConfirmReplaceUploadPopup_Closed;
            Controls.Add(_confirmReplaceUploadPopup);

            // The rename popup loads a user control by path instead of SimpleMessageBox, and it
            // closes with ResourceRenameClosedEventArgs.
            _resourceRenamePopup = new ModalPopupContainer() { ControlPath = "~/Controls/UserControls/ModalPopups/ResourceRenamePopup.ascx", ID = "ResourceRenamePopup" };
            _resourceRenamePopup.Closed += ResourceRenamePopup_Closed;
            Controls.Add(_resourceRenamePopup);
            _updateDataSourcePopup = new ModalPopupContainer { ControlType = typeof(SimpleMessageBox), ID = "UpdateDataSourcePopup" };
            _updateDataSourcePopup.Closed += UpdateDataSourcePopup_Closed;
            Controls.Add(_updateDataSourcePopup);
        }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            // Order matters: services first, then the option provider, then DataBind, which runs
            // OnDataBinding and needs _resourceTypeInfoManager and _resourceVisibilityFilters.
            RunInjection();
            MyOptionProvider.Bind(this);

            FolderItemGridViewDX.Images.HeaderSortDown.Url = ContentUrlResolver.Create(PortalContent.Controls_DevExpressResources_Images_SortDescending_png);
            FolderItemGridViewDX.Images.HeaderSortUp.Url = ContentUrlResolver.Create(PortalContent.Controls_DevExpressResources_Images_SortAscending_png);

            // Grid selection changes call SelectionChanged on this control's client script object.
            FolderItemGridViewDX.ClientSideEvents.SelectionChanged = "function() { " + this.JavaScriptObjectName() + ".SelectionChanged(); }";

            FolderItemGridViewDX.HtmlCommandCellPrepared += FolderItemGridViewDX_HtmlCommandCellPrepared;
            FolderItemGridViewDX.HtmlRowPrepared += FolderItemGridViewDX_HtmlRowPrepared;
            // A double-click on a row clicks the first a.ui-link anchor in that row, so it acts
            // like clicking the resource link.
            FolderItemGridViewDX.ClientSideEvents.RowDblClick = "function() { $(event.target).closest('tr').find('a.ui-link').click(); }";
            // Keeps the ".." row on top when the user sorts a column.
            FolderItemGridViewDX.CustomColumnSort += OnColumnSort;
            UpdateDateColumnFormat();

            DataBind();
            this.RequestUpdate();
        }

        /// <summary>
        /// Sets every date column to the current culture's short date pattern.
        /// RefreshFolderContents calls it again after rebinding.
        /// </summary>
        private void UpdateDateColumnFormat()
        {
            foreach (var dateEditColumn in FolderItemGridViewDX.Columns.OfType<GridViewDataDateColumn>())
            {
                dateEditColumn.PropertiesDateEdit.DisplayFormatString = 
                    Core.Cultures.CurrentCultures.Formatting.DateTimeFormat.ShortDatePattern;
            }
        }

        /// <summary>
        /// The DataSource is the IList built by GetFolderItems, and the row indexes are list source
        /// indexes into it. Only pairs that include the ".." row are decided here. For every other
        /// pair Handled stays false and the grid's normal comparison applies.
        /// </summary>
        private void OnColumnSort(object sender, CustomColumnSortEventArgs args)
        {
            IList<FolderViewItem> items = (IList<FolderViewItem>)FolderItemGridViewDX.DataSource;

            FolderViewItem itemOne = items[args.ListSourceRowIndex1];
            FolderViewItem itemTwo = items[args.ListSourceRowIndex2];

            if (itemOne.Name == "..")
            {
                // Parent link should always sort to the top.
                args.Result = args.SortOrder == ColumnSortOrder.Ascending ? -1 : 1;
                args.Handled = true;
            }
            else if (itemTwo.Name == "..")
            {
                // Parent link should always sort to the top.
                args.Result = args.SortOrder == ColumnSortOrder.Ascending ? 1 : -1;
                args.Handled = true;
            }
        }

        /// <summary>
        /// Swaps the grid for EmptyTemplatePanel when no rows are visible. The getting-started row
        /// is only turned on for users who can design some resource in the current organization.
        /// With rows present, the grid is shown and both empty-state parts are hidden.
        /// </summary>
        protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
        {
            base.OnPreRenderWhenRenderingSafe(e);
            if (FolderItemGridViewDX.VisibleRowCount == 0)
            {
                FolderItemGridViewDX.Visible = false;
                EmptyTemplatePanel.Visible = true;
                if (SecurityService.CanDesignAnyResource(Core.Security.Organization.Current, User.CurrentUser))
                {
                    GettingStartNewResourcesRow.Visible = true;
                }
            }
            else
            {
                FolderItemGridViewDX.Visible = true;
                EmptyTemplatePanel.Visible = false;
                GettingStartNewResourcesRow.Visible = false;
            }
        }

        /// <summary>
        /// Rebinds the grid from a fresh GetFolderItems list keyed by "Id". Grid selection survives
        /// a rebind, so any selected key that no longer matches a row, for example a deleted or
        /// moved resource, is unselected afterwards.
        /// </summary>
        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            var items = GetFolderItems();

            FolderItemGridViewDX.DataSource = items;
            FolderItemGridViewDX.KeyFieldName = "Id";
            FolderItemGridViewDX.DataBind();

            // Clear unselectable resources.
            FolderItemGridViewDX.GetSelectedFieldValues("Id").Cast<Guid>()
                .Where(selectionId => items.None(fi => fi.Id == selectionId))
                .ForEach(id => FolderItemGridViewDX.Selection.UnselectRowByKey(id));
        }

        public override IEnumerable<string> ResourceStyleSheets
        {
            get { return StyleSheets; }
        }

        public override void UpdateResource()
        {
        }

        /// <summary>
        /// Reloading values only rebinds the grid from the repository.
        /// </summary>
        internal override void PopulateControlValues()
        {
            DataBind();
        }

        /// <summary>
        /// When the folder itself is deleted, the control asks to be closed.
        /// </summary>
        protected override void HandleDeletedResource()
        {
            InvokeRequestClose();
        }

        /// <summary>
        /// Each command cell gets the item's name in a ResourceName attribute. For the unselectable
        /// parent row, the first control in the cell is cast to WebControl and used as the
        /// checkbox: it is disabled and unchecked.
        /// </summary>
        private void FolderItemGridViewDX_HtmlCommandCellPrepared(object sender, ASPxGridViewTableCommandCellEventArgs e)
        {
            var item = (FolderViewItem) FolderItemGridViewDX.GetRow(e.VisibleIndex);
            e.Cell.Attributes["ResourceName"] = item.Name;
            if (!IsSelectable(item.Id))
            {
                var checkBox = (WebControl) e.Cell.Controls[0];
                checkBox.Attributes["disabled"] = "disabled";
                checkBox.Attributes.Remove("checked");
            }
        }

        /// <summary>
        /// Header, footer and other non-data rows have no FolderViewItem behind them, so they are
        /// skipped before GetRow is called.
        /// </summary>
        protected void FolderItemGridViewDX_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
        {
            if (e.RowType != GridViewRowType.Data)
            {
                return;
            }

            var item = (FolderViewItem)FolderItemGridViewDX.GetRow(e.VisibleIndex);
            if (!IsSelectable(item.Id))
            {
                // The CSS class and the empty "notselectable" attribute let client code and styles
                // recognise the parent row.
                e.Row.CssClass += " not-selectable";
                e.Row.Attributes["notselectable"] = String.Empty;
            }
        }

        /// <summary>
        /// Cache for InPersonalFolder. null means not computed yet.
        /// </summary>
        private bool? _inPersonalFolder;

        /// <summary>
        /// True when this folder or any of its ancestors is the current organization's personal
        /// folders folder. It is computed once per control instance and then read from
        /// _inPersonalFolder.
        /// </summary>
        private bool InPersonalFolder =>
            (bool)(_inPersonalFolder ??= new ResourceProperties[] { ResourceInstance.Properties }
                    .Concat(ResourceInstance.Properties.AncestryProperties)
                    .Any(r => r.Id == Core.Security.Organization.Current.PersonalFoldersFolder.Id));

        /// <summary>
        /// The command argument must be a Guid string. Only FormatException is caught. Any other
        /// exception from the load request propagates.
        /// </summary>
        protected void InteractiveResource_Click(object sender, CommandEventArgs e)
        {
            try
            {
                var resourceId = new Guid((string)e.CommandArgument);
                EventManager.Current.InvokeLoadResourceRequest(this, new ResourceLoadRequestEventArgs(resourceId));
            }
            catch (FormatException ex)
            {
                Serilog.Log.Fatal(ex, "Error loading resource {ResourceId}", e.CommandArgument);
                // I log this because it this should never be thrown, because it is generated
                // when we are creating the response for the client. Thus, if this exception is
                // thrown we are an attack or buggy response is being generated.
            }
        }

        /// <summary>
        /// The pattern test is true only for SimpleMessageBoxClosedEventArgs. On Yes it deletes the
        /// currently selected resources, not the descendant list shown in the message, and then
        /// clears the selection.
        /// </summary>
        private void ConfirmDeletePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            if (!(e is not SimpleMessageBoxClosedEventArgs args))
            {
                if (args.PredefinedAction == SimpleMessageBoxOptions.Yes)
                {
                    DeleteResourcesWithoutPrompting(SelectedResources);
                    FolderItemGridViewDX.Selection.UnselectAll();
                    return;
                }
            }
        }

        /// <summary>
        /// The confirmation message is built from the selected resources and all their descendants,
        /// walked in preorder through child searches under the current user. The actual delete
        /// waits for the popup's Yes.
        /// </summary>
        public void DeleteResourceEventHandler(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            var resourcesToDelete = SelectedResourceProperties.TreePreorder(rp => SecureResourceService.Static.SearchChildResourceProperties(rp.Id, User.CurrentUser)).ToList();
            var title = FolderText.Label_ConfirmDelete;
            var message = _deleteResourceMessageFactory.CreateConfirmationMessage(resourcesToDelete);
            DisplayDeletePopup(title, message);
        }

        private void DisplayDeletePopup(string title, string message)
        {
            var args = new SimpleMessageBoxDisplayArgs
            {
                Title = title,
                Message = message,
                PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No
            };
            _confirmDeletePopup.Show(args);
        }

        /// <summary>
        /// Deletes each resource inside a user action log scope and raises ResourceDeleted for each
        /// success. A SecurityException skips that resource: its name is collected and its message
        /// kept, and only the last such message is shown. Other exceptions stop the loop.
        /// </summary>
        private void DeleteResourcesWithoutPrompting(IEnumerable<Resource> resourcesToDelete)
        {
            var nonDeletedResources = new List<string>();
            var ResourceNotDeletedErrors = string.Empty;

            foreach (var resource in resourcesToDelete)
            {
                try
                {
                    using (_userActionLogger.Delete(resource))
                    {
                        _resourceRepository.Delete(resource);
                    }
                    EventManager.Current.InvokeResourceDeleted(this, new ResourceDeletedEventArgs() { ResourceId = resource.Id });
                }
                catch (Core.Security.SecurityException e)
                {
                    nonDeletedResources.Add(resource.Name.Value);
                    ResourceNotDeletedErrors = e.Message;
                }
            }

            // Runs after the loop, once for all deletes, so favorites that point at deleted
            // resources are cleaned in a single pass.
            _favoritesRepository.CleanupDeleted();
            if (nonDeletedResources.Count > 0)
            {
                // With two failures named A and B, the message gets "A, B" formatted into
                // Message_ResourcesNotDeleted.
                DisplayErrorMessage(
                    FolderText.Message_ResourcesNotDeleted.FormatWith(nonDeletedResources.Join(", ")),
                    ResourceNotDeletedErrors);
            }
            RefreshFolderContents();
            MyOptionProvider.MarkAsDirty();
        }

        /// <summary>
        /// On Yes, the existing resource with the uploaded blob's parent and default-culture name
        /// is loaded and deleted. ResourceDeleted is raised for it, and then the stored blob is
        /// created in its place. The Ok-only variant of this popup never closes with Yes, so it
        /// changes nothing.
        /// </summary>
        private void ConfirmReplaceUploadPopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            if (e is SimpleMessageBoxClosedEventArgs args)
            {
                if (args.PredefinedAction == SimpleMessageBoxOptions.Yes)
                {
                    var folderItems = InsecureResourceService.Static.GetResourceForRead(UploadedBlob.ParentId, UploadedBlob.Name.DefaultCultureValue);
                    _resourceRepository.Delete(folderItems);
                    EventManager.Current.InvokeResourceDeleted(this, new ResourceDeletedEventArgs() { ResourceId = folderItems.Id });

                    _resourceRepository.Create(UploadedBlob);
                    RefreshFolderContents();
                }
            }
        }

        /// <summary>
        /// The blob is stored first so the replace popup's Closed handler can reach it on a later
        /// request. This is done for import files too.
        /// </summary>
        protected void OnFileUploadComplete(Object sender, UploadEventArgs e)
        {
            UploadedBlob = e.Blob;
            // The extension match is ordinal, so it is case-sensitive. Only an exact ".pelvazo"
            // ending is routed to the import flow.
            if (e.Blob.OriginalFileName.EndsWith(".pelvazo", StringComparison.Ordinal))
            {
                OnImportUploadComplete(this, e);
            }
            else
            {
                if (e.Blob.OriginalFileName.EndsWith(".xaml", StringComparison.Ordinal)
                    && Bom.AreEqual(e.Blob.BinaryData.Take(3)))
                {
                    // PELVAZO-25361: We don't want this BOM in our XAML
                    e.Blob.BinaryData = e.Blob.BinaryData.Skip(3).ToArray();
                }

                // The new resource takes its name from the uploaded file name and its policy and
                // parent from this folder.
                UploadedBlob.Name = new Core.Localization.LocalizableString(e.Blob.OriginalFileName);
                UploadedBlob.Policy = ResourceInstanceGeneric.Policy;
                UploadedBlob.Parent = ResourceInstanceGeneric;
                Resource foundResource;
                // The name lookup runs as the system user, so a same-named resource the current
                // user cannot read is still found and not silently duplicated.
                using (new SystemUserContext())
                {
                    foundResource = InsecureResourceService.Static.GetResourceForRead(UploadedBlob.ParentId, UploadedBlob.Name.DefaultCultureValue);
                }

                if (foundResource == null)
                {
                    // A new name is only created when the type info manager allows this resource
                    // type inside this folder. Otherwise an error box is shown.
                    if (_resourceTypeInfoManager.CanBeChildOf(UploadedBlob, ResourceInstance))
                    {
                        _resourceRepository.Create(UploadedBlob);
                        RefreshFolderContents();
                    }
                    else
                    {
                        EventManager.Current.ShowSimpleMessageBox(this, CommonText.Label_Error, FolderText.Message_InvalidResourceType);
                    }
                }
                else if (SecurityService.CanManageResources(foundResource, User.CurrentUser))
                {
                    // The user may replace the existing resource. The Replace button is keyed as
                    // "Yes" so the Closed handler treats it as the Yes action. Cancel is the only
                    // other choice.
                    var args = new SimpleMessageBoxDisplayArgs();
                    args.Title = FolderText.Label_ConfirmReplace;
                    args.Message = FolderText.Label_ResourceWithNameAlreadyExists;

                    args.Options = new Dictionary<string, CommandAction>();
                    args.Options[SimpleMessageBoxOptions.Yes.ToString()] = new CommandAction(FolderText.Button_Replace);
                    args.PredefinedOptions = SimpleMessageBoxOptions.Cancel;

                    _confirmReplaceUploadPopup.Show(args);
                }
                else
                {
                    // The user cannot manage the existing resource, so the popup only reports the
                    // clash and offers Ok.
                    var args = new SimpleMessageBoxDisplayArgs();
                    args.Title = FolderText.Title_ResourceExists;
                    args.Message = FolderText.Label_ResourceWithNameExists;
                    args.PredefinedOptions = SimpleMessageBoxOptions.Ok;
                    _confirmReplaceUploadPopup.Show(args);
                }
            }

            // Runs on every path, including import and error paths, so the ribbon options are
            // recomputed.
            MyOptionProvider.MarkAsDirty();
        }

        /// <summary>
        /// The selection is materialized with ToList before it goes to the clipboard. A refused cut
        /// shows the exception's message instead of failing the request.
        /// </summary>
        public void CutResourceEventHandler(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            try
            {
                _clipboard.Cut(SelectedResourceIds.ToList());
            }
            catch (InvalidClipboardOperationException cutException)
            {
                ShowSimpleMessage(FolderText.Title_SelectedItemsCannotBeCut, cutException.Message);
            }
        }

        public void CopyResourceEventHandler(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            try
            {
                _clipboard.Copy(SelectedResourceIds.ToList());
            }
            catch (InvalidClipboardOperationException copyException)
            {
                ShowSimpleMessage(FolderText.Title_SelectedItemsCannotBeCopied, copyException.Message);
            }
        }

        /// <summary>
        /// A fresh paste starts with no conflict resolution. Only the conflict popup sets one
        /// before a retry.
        /// </summary>
        public void PasteResourceEventHandler(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            SelectedConflictResolution = null;
            AttemptToPaste();
        }

        /// <summary>
        /// Calls Paste with the stored resolution and handles each status with a message. A
        /// same-name conflict opens the conflict popup instead, whose Closed handler calls this
        /// again with the chosen resolution. Any status not listed here does nothing.
        /// </summary>
        private void AttemptToPaste()
        {
            var result = _clipboard.Paste(ResourceInstance, SelectedConflictResolution);
            switch (result.Status)
            {
                case InsertionResult.DestinationIsSystemContent:
                    ShowSimpleMessage(
                        ModalPopupText.MessageTitle_CannotOverwriteSystemContent,
                        ModalPopupText.MessageText_CannotOverwriteSystemContent);
                    break;
                case InsertionResult.DestinationIsReadOnlyContent:
                    ShowSimpleMessage(
                        ModalPopupText.MessageTitle_CannotOverwriteReadOnlyContent,
                        ModalPopupText.MessageText_CannotOverwriteReadOnlyContent);
                    break;
                case InsertionResult.ResourcesExistWithSameName:
                    LaunchConflictsPopup(_confirmReplacePastePopup, FolderText.Title_PasteConflict, result.ConflictingResources);
                    break;
                case InsertionResult.DestinationDoesNotExist:
                    ShowSimpleMessage(FolderText.Title_PasteConflict, FolderText.Message_DestinationDoesNotExist);
                    break;
                case InsertionResult.DestinationDescendantOfSource:
                    ShowSimpleMessage(FolderText.Title_PasteIntoSelf, FolderText.Message_PasteIntoSelf);
                    break;
                case InsertionResult.ResourcesCannotBePasted:
                    ShowSimpleMessage(FolderText.Title_PasteConflict, CoreResourceText.Message_SelectedItemsCannotBePasted);
                    break;
                case InsertionResult.SuccessfulWithExcludedResources:
                    // The excluded resources are appended as an HTML list of paths relative to
                    // this folder.
                    ShowSimpleMessage(FolderText.Title_PasteConflict, FolderText.Message_PasteSuccessfulWithExcludedResources
                        + CreateResourceListHtml(result.ExcludedResources));
                    break;
                // A successful paste refreshes the grid.
                case InsertionResult.Successful:
                    RefreshFolderContents();
                    break;
            }
        }

        /// <summary>
        /// Single throws unless exactly one readable resource is selected.
        /// </summary>
        public void RenameResourceEventHandler(object sender, EventArgs e)
        {
            var resource = SelectedResources.Single();
            var args = new ResourceRenameDisplayArgs()
            {
                Title = FolderText.Label_RenameResource,
                ResourceReference = new ResourceReference<Resource>(resource, ResourceReferenceType.Persisted)
            };
            _resourceRenamePopup.Show(args);
        }

        /// <summary>
        /// RefreshFolderContents clears the selection, so the renamed resource is reselected by its
        /// id only after the refresh.
        /// </summary>
        protected void ResourceRenamePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            if (e is ResourceRenameClosedEventArgs args)
            {
                if (e.Action == ResourceRenameClosedEventArgs.RenamedAction)
                {
                    RefreshFolderContents();
                    FolderItemGridViewDX.Selection.SelectRowByKey(args.ResourceId);
                }
            }
        }

        /// <summary>
        /// The pattern test is true only for SimpleMessageBoxClosedEventArgs. The resolution is set
        /// from the clicked option before the retry, and any action other than a predefined Cancel
        /// pastes again.
        /// </summary>
        private void ConfirmReplacePastePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            if (!(e is not SimpleMessageBoxClosedEventArgs args))
            {
                SetPasteOptionFromConflictPopup(args);
                if (args.PredefinedAction != SimpleMessageBoxOptions.Cancel)
                {
                    AttemptToPaste();
                }
            }
        }

        /// <summary>
        /// Maps Replace to MergeAndOverwrite, ResolveManually to MergeWithConflicts, Skip to
        /// MergeAndSkip and Rename to MergeAndRename. Any other action leaves the stored resolution
        /// unchanged.
        /// </summary>
        private void SetPasteOptionFromConflictPopup(SimpleMessageBoxClosedEventArgs args)
        {
            if (args.Action == ReplaceAction)
            {
                SelectedConflictResolution = Core.Resources.ConflictResolution.MergeAndOverwrite;
            }
            else if (args.Action == ResolveManuallyAction)
            {
                SelectedConflictResolution = Core.Resources.ConflictResolution.MergeWithConflicts;
            }
            else if (args.Action == SkipAction)
            {
                SelectedConflictResolution = Core.Resources.ConflictResolution.MergeAndSkip;
            }
            else if (args.Action == RenameAction)
            {
                SelectedConflictResolution = Core.Resources.ConflictResolution.MergeAndRename;
            }
        }

        /// <summary>
        /// Wraps the uploaded bytes in a new Import under this folder and asks for it to be loaded,
        /// so the import control takes over. Nothing is created here.
        /// </summary>
        protected void OnImportUploadComplete(object sender, UploadEventArgs e)
        {
            var newResource = new ResourceReference<Import>(
                new Import(ResourceInstance, e.Blob.BinaryData) { Name = e.Blob.Name },
                ResourceReferenceType.Persisted);
            EventManager.Current.InvokeLoadResourceRequest(this, new ResourceLoadRequestEventArgs(newResource));
        }

        /// <summary>
        /// Replace is offered only when the user can manage every conflicting resource. Resolve
        /// manually also needs one of the two feature switches on. Skip, Rename and Cancel are
        /// always offered, and Cancel is keyed by the predefined Cancel option's name.
        /// </summary>
        private void LaunchConflictsPopup(ModalPopupContainer conflictsPopup, string title, IReadOnlyCollection<ResourceProperties> conflicts)
        {
            var conflictStr = CreateResourceListHtml(conflicts);
            var canUpdate = conflicts.All(resource => SecurityService.CanManageResources(resource, User.CurrentUser));
            var message = ResourcePathConflictHelper.GetResourceConflictMessage(canUpdate);

            var args = new SimpleMessageBoxDisplayArgs();
            args.Title = title;
            args.Message = message + conflictStr;
            args.Options = new Dictionary<string, CommandAction>();

            if (canUpdate)
            {
                args.Options[ReplaceAction] = new CommandAction(FolderText.Button_Replace);

                if (PortalSwitch.ConflictResource.Enabled || Core.CoreSwitch.HistoryConflicts.Enabled)
                {
                    args.Options[ResolveManuallyAction] = new CommandAction(FolderText.Button_ResolveManually);
                }
            }

            args.Options[SkipAction] = new CommandAction(FolderText.Button_Skip);
            args.Options[RenameAction] = new CommandAction(FolderText.Label_Rename);
            args.Options[SimpleMessageBoxOptions.Cancel.ToString()] = new CommandAction(FolderText.Button_Cancel);

            conflictsPopup.Show(args);
        }

        /// <summary>
        /// Each path is HTML-encoded before it is appended, because the result is concatenated
        /// straight into the popup message.
        /// </summary>
        private string CreateResourceListHtml(IReadOnlyCollection<ResourceProperties> conflicts)
        {
            var conflictBuilder = new System.Text.StringBuilder();
            conflictBuilder.Append("<div class=\"resourceListWrapper shown\"><div class=\"resourceListContainer\"><ul>");

            conflicts.BuildImportResourceRelativePathList(ResourceInstance)
                .ForEach(path => conflictBuilder.Append($"<li>{HttpUtility.HtmlEncode(path)}</li>"));

            conflictBuilder.Append("</ul></div></div>");
            return conflictBuilder.ToString();
        }
        public void Ribbon_Refresh(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            RefreshFolderContents();
        }

        public void Ribbon_OpenProperties(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            var resource = SelectedResources.Single();
            EventManager.Current.InvokeLoadResourceRequest(
                this,
                new ResourceLoadRequestEventArgs(resource.Id, Pelvazo.Web.Core.Resources.ResourceControlType.Properties));
        }

        /// <summary>
        /// Security cannot be opened from within the personal folders subtree, or for a resource
        /// the user cannot manage. In both cases a message is shown instead.
        /// </summary>
        public void Ribbon_OpenSecurity(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            var resource = SelectedResources.Single();
            if (!InPersonalFolder && SecurityService.CanManageSecurity(resource, User.CurrentUser))
            {
                EventManager.Current.InvokeLoadResourceRequest(
                    this,
                    new ResourceLoadRequestEventArgs(resource.Id, Pelvazo.Web.Core.Resources.ResourceControlType.Security));
            }
            else
            {
                ShowSimpleMessage(FolderText.Title_CannotManageSecurity, FolderText.Message_CannotManageSecurity);
            }
        }

        /// <summary>
        /// Each resolution pane handler passes the materialized selection to its factory method and
        /// switches the page to the new pane.
        /// </summary>
        public void Ribbon_ReviewCalculations(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            MultipaneViewController.CreatePaneAndSwitch(_resolutionPaneFactory.ReviewCalculationsPane(SelectedResourceIds.ToList()));
        }

        public void Ribbon_ValidateResource(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            MultipaneViewController.CreatePaneAndSwitch(_resolutionPaneFactory.ValidateResourcesPane(SelectedResourceIds.ToList()));
        }

        public void Ribbon_ChangeConnection(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            MultipaneViewController.CreatePaneAndSwitch(_resolutionPaneFactory.ChangeConnectionsPane(SelectedResourceIds.ToList()));
        }

        public void Ribbon_MissingMembers(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            MultipaneViewController.CreatePaneAndSwitch(_resolutionPaneFactory.MissingMembersPane(SelectedResourceIds.ToList()));
        }

        public void Ribbon_MapResources(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            MultipaneViewController.CreatePaneAndSwitch(_resolutionPaneFactory.MapResourcesPane(SelectedResourceIds.ToList()));
        }

        /// <summary>
        /// With nothing selected, the translation pane gets this folder's own id instead.
        /// </summary>
        public void Ribbon_ResourceTranslation(object sender, Pelvazo.UI.OptionItems.OptionItemEventArgs e)
        {
            var selection = SelectedResourceIds.NullIfEmpty() ?? new Guid[] { ResourceInstance.Id };
            var pane = new ResourceTranslationPane(selection);
            MultipaneViewController.CreatePaneAndSwitch(pane);
        }

        /// <summary>
        /// Clears the stored folder items entry, rebinds, reapplies the date format, requests a
        /// client update and clears the selection, in that order. Callers that reselect a row must
        /// do so after this returns.
        /// </summary>
        private void RefreshFolderContents()
        {
            StatePocket[StatePocketKeys.FolderItems] = null;
            DataBind();
            UpdateDateColumnFormat();
            this.RequestUpdate();
            FolderItemGridViewDX.Selection.UnselectAll();
        }

        /// <summary>
        /// Passes the grid's client id, the selected ids as strings, the ribbon ids, the
        /// personal-folder flag, both upload objects' script names, this folder's parent id and the
        /// import-existing ribbon item to the client script.
        /// </summary>
        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                var descriptor = new ExtractableScriptControlDescriptor(typeof(FolderView).FullName, ClientID);
                descriptor.AddProperty("DevXGridViewName", FolderItemGridViewDX.ClientID);
                descriptor.AddProperty("SelectedResourceIds", SelectedResourceIds.Select(id => id.ToString()));

                descriptor.AddProperty("RibbonItems", RibbonItems);
                descriptor.AddProperty("IsPersonalFolder", InPersonalFolder);
                descriptor.AddProperty("UploadJsObjectName", FileUpload.JavaScriptVariableName);
                descriptor.AddProperty("ImportJsObjectName", ImportUpload.JavaScriptVariableName);
                descriptor.AddProperty("ParentId", ResourceInstance.ParentId);
                descriptor.AddProperty("ImportExistingRibbonItem", FolderOptionProvider.CreateImportExistingItem(ResourceInstance));
                return descriptor;
            }
        }

        /// <summary>
        /// Only the parent folder's id is unselectable, which is the id behind the ".." row.
        /// </summary>
        public bool IsSelectable(Guid id) => ResourceInstance.ParentId != id;

        private static class StatePocketKeys
        {
            public const string FolderItems = "FolderItems";
        }

        /// <summary>
        /// Service fields filled by RunInjection. They are null until it runs.
        /// </summary>
        private ISessionStateClipboard _clipboard;
        private IDeleteResourceMessageFactory _deleteResourceMessageFactory;
        private IResourceTypeInfoManager _resourceTypeInfoManager;
        private IResourceRepository _resourceRepository;
        private Pelvazo.Web.Core.Resources.IFavoritesRepository _favoritesRepository;
        private IUserActionLogger _userActionLogger;
        private Organization _organization;
        private ResolutionPaneFactory _resolutionPaneFactory;
        private IResourceVisibilityFilters _resourceVisibilityFilters;
        private IResourceContentUrlHelper _resourceContentUrlHelper;
        /// <summary>
        /// StatePocket key read by UpdateDataSourcePopup_Closed for the resource ids to update.
        /// </summary>
        private const string PromptedUpdateDataSourceId = "PromptUpdateDataSourceIdPocketKey";
        private ModalPopupContainer _updateDataSourcePopup;

        /// <summary>
        /// On Yes, the resource ids stored under PromptedUpdateDataSourceId are read, and a load
        /// request is raised for the first id only. Nothing happens if no ids are stored.
        /// </summary>
        protected void UpdateDataSourcePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            var args = e as SimpleMessageBoxClosedEventArgs;
            if (args != null
                && args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                var resourceIds = StatePocket[PromptedUpdateDataSourceId] as IEnumerable<Guid>;
                if (resourceIds != null)
                {
                    // It wouldn't really make sense to run the update multiple times because there is no progress status.
                    // So only run it on the first resource.
                    foreach (Guid resourceId in resourceIds.Take(1))
                    {
                        EventManager.Current.InvokeLoadResourceRequest(this, new ResourceLoadRequestEventArgs(resourceId));
                    }
                }
            }
        }
    }
}
