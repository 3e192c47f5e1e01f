/*
 * Hosts one resource control inside a portal pane and handles the work around it: switching view
 * modes, saving, checking connections, print settings and the pane's popups. OnInit resolves
 * services, binds the option provider and, on first load, picks the starting view mode. It then
 * forces CreateChildControls, which builds the popups and the postback command manager and loads
 * the resource control through RebuildPlaceholder. OnPreRender either warns about conflicted
 * dependencies or validates the connection, then writes view mode and option flags into the state
 * pocket for the option provider. Ribbon commands, postback commands and event-manager events all
 * funnel into ConditionalSaveResource, ChangeViewMode or the connection popup. One shared message
 * box handles several outcomes through its Closed handler.
 */
namespace GarmeFen.Portal.Controls.UserControls;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Conflicts;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.ModalPopups.SetConnection;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;
using Pelvazo.Utilities;
using PelvazoText = GarmeFen.Resources.Query.QueryText;
using Pelvazo.ActivityLogging;
using GarmeFen.Portal.Pages;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Resources;
using IUserActionLogger = Core.Logging.IUserActionLogger;

/// <summary>
/// Values that must survive postbacks, such as view modes, save flags and close flags, live in
/// StatePocket under fixed keys. The fields only hold controls and services that are rebuilt on
/// every request.
/// </summary>
[ResourceControl(ResourceControlType.Default)]
public class InteractiveResourceControlContainer : PanedControl, ICanHasStatePocket, IProvidesStatePocketKeys, ICanBeSavedControl
{
    private PlaceHolder _popupPlaceHolder;
    private PlaceHolder _contentPlaceHolder;
    private ModalPopupContainer _messageBoxPopup;
    private ModalPopupContainer _printMarginsPopup;
    private ModalPopupContainer _connectionPopup;
    /// <summary>
    /// Replaced by RebuildPlaceholder on every view-mode change and null until child controls
    /// exist. SwitchViewMode and SetConnection return early on null for that reason.
    /// </summary>
    private IResourceControl _resourceControl;
    /// <summary>
    /// Shared holder whose ResourceReference is swapped by RefreshResourceReference.
    /// ResourceReference and GenericResourceInstance always read through it, so they follow the
    /// swap.
    /// </summary>
    private ResourceReferenceContainer ResourceReferenceContainer { get; }

    public IResourceReference ResourceReference => this.ResourceReferenceContainer.ResourceReference;

    /// <summary>
    /// Read through ResourceForWrite on each access. OnInit treats null as a brand-new resource
    /// being created.
    /// </summary>
    private Resource GenericResourceInstance => this.ResourceReference.ResourceForWrite;

    private IResourceRepository _resourceRepository;

    private IUserActionLogger _userActionLogger;

    /// <summary>
    /// Raises SwitchViewMode and SetConnection postback commands, which are wired to the handlers
    /// of the same names in CreateChildControls.
    /// </summary>
    private ResourceControlPostbackCommandManager _resourceControlPostbackCommandManager;

    /// <summary>
    /// Key names under which this container stores its own per-pane values in StatePocket.
    /// </summary>
    internal static class StatePocketKeys
    {
        internal const string ViewModeKey = "ViewMode";
        internal const string ResourceViewModeKey = "ResourceViewMode";
        internal const string ResourceOptionStateKey = "ResourceOptionState";
    }

    /// <summary>
    /// Called last in OnPreRender, so the stored snapshot reflects every change made during the
    /// request. Option flags come from the currently loaded resource control. The three design-only
    /// flags are filled only in Design mode; in other modes CanTogglePlaceholders is forced to
    /// false and the rest keep their defaults.
    /// </summary>
    private void UpdateStatePocketValues()
    {
        this.StatePocket[GarmeFen.Portal.Modules.ResourceSessionExtensions.ResourceReferenceSessionKey] = this.ResourceReference;
        this.StatePocket[StatePocketKeys.ViewModeKey] = this.ViewMode;

        var options = new ResourceOptionState
        {
            CanBeSetAsHomepage = this._resourceControl.CanBeSetAsHomepage,
            CanBeSetAsFavorite = this._resourceControl.CanBeSetAsFavorite,
            CanViewReportingOptions = this._resourceControl.CanViewReportingOptions,
            IsCurrentRefreshable = this._resourceControl is IRefreshableView,
        };

        if (this.ViewMode == ResourceControlType.Design)
        {
            // Read from the design control's IHasPlaceholders view of AllowTogglePlaceholders.
            options.CanTogglePlaceholders = this.DesignModeControl.IfIs<IHasPlaceholders>(p => p.AllowTogglePlaceholders);
            options.CanSetColorPalette = this.DesignModeControl.CanSetColorPalette;
            options.DesignPlaceholdersVisible = this.DesignModeControl.ControlElementStates.DesignPlaceholdersVisible;
        }
        else
        {
            options.CanTogglePlaceholders = false;
        }

        this.StatePocket[StatePocketKeys.ResourceOptionStateKey] = options;
    }

    /// <summary>
    /// Looked up from this control's state pocket key on every access rather than cached in a
    /// field.
    /// </summary>
    private InteractiveResourceControlContainerOptionProvider MyOptionProvider
    {
        get
        {
            return OptionProviderService.FromStatePocketKey<InteractiveResourceControlContainerOptionProvider>(this.StatePocket.StatePocketKey);
        }
    }

    /// <summary>
    /// Null until a resource control has been loaded; otherwise the loaded control chooses the
    /// ribbon tab.
    /// </summary>
    protected override Type PreferredRibbonTab
    {
        get
        {
            return this._resourceControl?.DefaultRibbonTab;
        }
    }

    private const string CloseAfterMessageKey = "CloseAfterMessage";

    /// <summary>
    /// The mode that a Design request from SwitchViewMode is redirected to. Unlike ViewMode, the
    /// getter has no fallback: unboxing requires a value stored earlier, either by OnInit on first
    /// load or by ChangeViewMode.
    /// </summary>
    private ResourceControlType ResourceViewMode
    {
        get { return (ResourceControlType)this.StatePocket[StatePocketKeys.ResourceViewModeKey]; }
        set { this.StatePocket[StatePocketKeys.ResourceViewModeKey] = value; }
    }

    /// <summary>
    /// Falls back to ResourceDefaultViewMode when nothing has been stored yet. This fallback is
    /// what the first SetViewMode call in OnInit compares against.
    /// </summary>
    private ResourceControlType ViewMode
    {
        get { return this.StatePocket[StatePocketKeys.ViewModeKey] as ResourceControlType? ?? this.ResourceDefaultViewMode; }
    }

    /// <summary>
    /// Constructor value, consulted only on first load in OnInit.
    /// </summary>
    private readonly ResourceControlType _initialViewMode;

    /// <summary>
    /// Stores the mode only when it differs from the current one, or when force is set. The
    /// outgoing resource control's state pocket is then cleared, so its stored state does not carry
    /// over. With force, this clear also happens for an unchanged mode.
    /// </summary>
    private void SetViewMode(ResourceControlType value, bool force = false)
    {
        if (!(this.ViewMode == value) || force)
        {
            this.StatePocket[StatePocketKeys.ViewModeKey] = value;
            if (this._resourceControl != null) { this._resourceControl.ClearStatePocket(); }
        }
    }

    private IResourceConnectionManager _resourceConnectionManager;

    private IResourceNameValidator _resourceNameValidator;

    private IFavoritesRepository _favoritesRepository;

    private IProfileOptions _profileOptions;

    private IConflictResourceService _conflictResourceService;
    private IAllAnalysisServicesConnectionProvider _connectionProvider;

    private ICubeConnectionInfoFactory _connectionFactory;

    private ILicenseStore _licenseStore;

    /// <summary>
    /// Null whenever the loaded control is not an InteractiveResourceControl. The save and close
    /// events are wired only when it is non-null.
    /// </summary>
    public InteractiveResourceControl DesignModeControl
    {
        get
        {
            return this._resourceControl as InteractiveResourceControl;
        }
    }

    /// <summary>
    /// Forces CreateChildControls first, so _contentPlaceHolder exists when RebuildPlaceholder runs
    /// from ChangeViewMode.
    /// </summary>
    private Control ContainerControl
    {
        get
        {
            this.EnsureChildControls();
            return this._contentPlaceHolder;
        }
    }

    /// <summary>
    /// Builds children first so the design control is loaded. Returns no style sheets for controls
    /// of any other type.
    /// </summary>
    public override IEnumerable<Pelvazo.Web.Core.StyleSheets.IStyleSheet> ContentStyleSheets
    {
        get
        {
            this.EnsureChildControls();
            return this.DesignModeControl == null ? Enumerable.Empty<Pelvazo.Web.Core.StyleSheets.IStyleSheet>() : this.DesignModeControl.ContentStyleSheets;
        }
    }

    /// <summary>
    /// When true, closing the shared message box also closes the pane. It is set before showing
    /// messages that mean the resource cannot be used in this pane.
    /// </summary>
    private bool CloseAfterMessage
    {
        get { return this.StatePocket[CloseAfterMessageKey] as bool? ?? false; }
        set { this.StatePocket[CloseAfterMessageKey] = value; }
    }

    /// <summary>
    /// A null reference container is rejected at once, because every resource access goes through
    /// it.
    /// </summary>
    public InteractiveResourceControlContainer(ResourceReferenceContainer reference, ResourceControlType initialViewMode)
    {
        if (reference == null) { throw new ArgumentNullException("reference"); }
        this.ResourceReferenceContainer = reference;
        this._initialViewMode = initialViewMode;
    }

    /// <summary>
    /// Sequence: remember the mode being left, store the new mode, reload the control, then notify
    /// the client, the pane and the ribbon. For example, from Default to Design: ResourceViewMode
    /// becomes Default, ViewMode becomes Design, and a control with Id "ResourceControlDesign" is
    /// loaded.
    /// </summary>
    public void ChangeViewMode(ResourceControlType viewMode, bool force = false)
    {
        if (this.ViewMode == viewMode && !force) { return; }

        // Only modes that count as resource view modes are remembered, so SwitchViewMode can later
        // map a Design request back to them.
        if (this.ViewMode.IsResourceViewMode())
            this.ResourceViewMode = this.ViewMode;

        this.SetViewMode(viewMode, force);

        // Must follow SetViewMode, because RebuildPlaceholder loads and names the control from the
        // stored ViewMode.
        this.RebuildPlaceholder();
        // Lets client script react to the pane's new mode.
        GarmeFen.Portal.Pages.BasePage.GetCurrent(this.Page).RegisterScriptBlock("$(document).trigger('ActivePaneViewModeChanged')");
        this.RequestUpdate();
        this.NotifyViewModeChanged(viewMode);
        // Option flags depend on the view mode, so the provider is marked dirty to pick up the
        // change.
        this.MyOptionProvider.MarkAsDirty();
    }

    private void NotifyViewModeChanged(ResourceControlType viewMode)
    {
        (this.FindContainingPane() as ResourcePane)?.UpdateViewMode(viewMode);
    }

    /// <summary>
    /// Children are added in a fixed order with fixed IDs, so the control tree stays the same
    /// across postbacks. The popups' Closed events feed the handlers further down.
    /// RebuildPlaceholder comes last because it needs _contentPlaceHolder and the services resolved
    /// in OnInit.
    /// </summary>
    protected override void CreateChildControls()
    {
        base.CreateChildControls();

        this._popupPlaceHolder = new PlaceHolder { ID = "PopupPlaceHolder" };
        this.Controls.Add(this._popupPlaceHolder);

        this._printMarginsPopup = new ModalPopupContainer { ControlPath = "~/Controls/UserControls/ModalPopups/PrintMarginsPopup.ascx", ID = "PrintMarginsPopup" };
        this._printMarginsPopup.Closed += this.PrintMarginsPopup_Closed;
        this.Controls.Add(this._printMarginsPopup);

        this._contentPlaceHolder = new PlaceHolder { ID = "ContentPlaceHolder" };
        this.Controls.Add(this._contentPlaceHolder);

        this._connectionPopup = new ModalPopupContainer { ControlPath = "~/Controls/UserControls/ModalPopups/SetConnection/SetConnectionPopup.ascx", ID = "SetConnectionPopup" };
        this._connectionPopup.Closed += this.ConnectionPopup_Closed;
        this.Controls.Add(this._connectionPopup);

        this._messageBoxPopup = new ModalPopupContainer { ControlType = typeof(SimpleMessageBox), ID = "messageBox" };
        this._messageBoxPopup.Closed += this.MessageBox_Closed;
        this.Controls.Add(this._messageBoxPopup);

        this._resourceControlPostbackCommandManager = new ResourceControlPostbackCommandManager { ID = "ResourceControlPostbackCommandManager" };
        this._resourceControlPostbackCommandManager.SwitchViewMode += this.SwitchViewMode;
        this._resourceControlPostbackCommandManager.SetConnection += this.SetConnection;
        this.Controls.Add(this._resourceControlPostbackCommandManager);

        this.RebuildPlaceholder();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Services are resolved before anything else runs. RebuildPlaceholder uses _licenseStore
        // and _profileOptions, so this must precede EnsureChildControls below.
        Modules.FakeInjection.Construct.With((IResourceRepository resourceRepository, IUserActionLogger userActionLogger, IResourceConnectionManager resourceConnectionManager, IResourceNameValidator resourceNameValidator, IFavoritesRepository favoritesRepository, IProfileOptions profileOptions, IConflictResourceService conflictResourceService, IAllAnalysisServicesConnectionProvider connectionProvider, ICubeConnectionInfoFactory connectionFactory, ILicenseStore licenseStore) =>
        {
            this._resourceRepository = resourceRepository;
            this._userActionLogger = userActionLogger;
            this._resourceConnectionManager = resourceConnectionManager;
            this._resourceNameValidator = resourceNameValidator;
            this._favoritesRepository = favoritesRepository;
            this._profileOptions = profileOptions;
            this._conflictResourceService = conflictResourceService;
            this._connectionProvider = connectionProvider;
            this._connectionFactory = connectionFactory;
            this._licenseStore = licenseStore;
        });

        // Binds this instance to the option provider found under its state pocket key.
        this.MyOptionProvider.Bind(this);

        // First load only; later postbacks keep the modes already in the state pocket. Three
        // cases: a new resource, which requires design rights and opens in Design; a designer,
        // whose initial mode is used as given and whose Design requests map to Design; and anyone
        // else, who is moved off Design. Example: a non-designer opened with Design lands in
        // Default.
        if (this.FirstTimeLoaded)
        {
            if (this.GenericResourceInstance == null)
            {
                // Creating a resource without design rights on any resource type stops page
                // processing with an exception.
                if (!SecurityService.CanDesignAnyResource(Organization.Current, User.CurrentUser)) { throw new PortalException("Can't create a resource when not a designer."); }

                this.SetViewMode(ResourceControlType.Design);
            }
            else if (SecurityService.CanDesignType(this.GenericResourceInstance, User.CurrentUser))
            {
                this.ResourceViewMode = ResourceControlType.Design;
                this.SetViewMode(this._initialViewMode);
            }
            else
            {
                this.ResourceViewMode = this.ResourceDefaultViewMode;
                this.SetViewMode(this._initialViewMode == ResourceControlType.Design ? ResourceControlType.Default : this._initialViewMode);
            }
        }

        // Event subscriptions are made on each request because the control is recreated per
        // request. Most handlers then filter by active pane or resource id.
        EventManager.Current.QueryError += this.EventManager_OnQueryError;
        EventManager.Current.PortalPaneCollectionChanged += this.EventManager_PortalTabCollectionChanged;
        EventManager.Current.ResourceSavedAs += this.EventManager_ResourceSavedAs;
        EventManager.Current.ActiveResourceChanged += this.EventManager_OnActiveResourceChanged;
        EventManager.Current.TitleChanged += this.EventManager_TitleChanged;
        EventManager.Current.TitleRemoved += this.EventManager_TitleRemoved;

        this.EnsureChildControls(); // set up the resourceControl

        // Save and close requests from the resource control are accepted only from a design
        // control.
        if (this.DesignModeControl != null)
        {
            this.DesignModeControl.RequestSave += this.ResourceControlRequestedSave;
            this.DesignModeControl.RequestClose += this.ResourceControlRequestedClose;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Gives the option provider the client id of the control loaded for the current mode.
        this.MyOptionProvider.OwnerClientId = this._resourceControl.ClientId;

        // On first load the navigation pane is configured for the newly loaded control.
        if (this.FirstTimeLoaded) { this.UpdateNavigationPaneState(); }

        // A warning is raised when no message is already open, the resource itself is not
        // conflicted, but it uses conflicted resources. The pane is then closed after the OK. The
        // connection is validated only when this warning is not raised.
        if (!this._messageBoxPopup.Shown
            && !this._conflictResourceService.IsConflictedResource(this.GenericResourceInstance.Properties)
            && this._conflictResourceService.UsesConflictedResources(this.GenericResourceInstance))
        {
            this.CloseAfterMessage = true;
            this._messageBoxPopup.Show(new SimpleMessageBoxDisplayArgs
            {
                Title = UserControlText.Title_CannotOpenResource,
                Message = ConflictResourceText.Message_ResolveConflictsBeforeContinuing,
                PredefinedOptions = SimpleMessageBoxOptions.Ok
            });
        }
        else
        {
            this.ValidateConnection();
        }

        // Runs after any mode or option changes made above, so the stored snapshot is current.
        this.UpdateStatePocketValues();
    }

    /// <summary>
    /// Discards the previous control and loads a new one for the current ViewMode.
    /// </summary>
    private void RebuildPlaceholder()
    {
        this.ContainerControl.Controls.Clear();

        // On a Security-mode postback the control is loaded without validation. Otherwise the
        // current license is passed to the loader along with the reference and mode.
        this._resourceControl = this.IsSecurityPostback
            ? ResourceControl.LoadResourceControlWithoutValidation(this, this.ResourceReference, this.ViewMode)
            : ResourceControl.LoadResourceControl(this, this.ResourceReference, this.ViewMode, true, this._licenseStore.GetLicense());
        // The Id includes the mode, for example "ResourceControlDefault", so each mode gets a
        // different child state pocket key.
        this._resourceControl.Id = "ResourceControl" + this.ViewMode.ToString();

        var childStatePocketKey = this.GetChildStatePocketKey(this._resourceControl.Id);
        this._resourceControl.InitializeStatePocket(childStatePocketKey);
        this.MyOptionProvider.ChildStatePocketKey = childStatePocketKey;

        // Uses the container's reference only when the loader did not set one.
        if (this._resourceControl.ResourceReference == null) { this._resourceControl.ResourceReference = this.ResourceReference; }

        // The control is wrapped in a full-height update panel so it can be refreshed
        // independently.
        var updatePanel = new PelvazoUpdatePanel { ID = "cup", FullHeight = true };
        this.ContainerControl.Controls.Add(updatePanel);
        updatePanel.ContentTemplateContainer.Controls.Add((Control)this._resourceControl);

        // Outside the new UI, a cube connection whose server info is invalid is cleared on the
        // resource.
        if (!this._profileOptions.IsUsingNewUI())
        {
            var requiresCube = this.GenericResourceInstance as IRequiresACubeConnection;
            if (requiresCube != null && requiresCube.Connection != null && !requiresCube.Connection.ServerConnectionInfo.IsValid)
            {
                requiresCube.Connection = null;
            }
        }
    }

    /// <summary>
    /// True only on postbacks, not the first load, while in Security mode.
    /// </summary>
    private bool IsSecurityPostback
    {
        get { return !this.FirstTimeLoaded && this.ViewMode == ResourceControlType.Security; }
    }

    /// <summary>
    /// Reacts only to title changes for this pane's resource. The title is applied in the design
    /// control and the resource is marked unsaved.
    /// </summary>
    private void EventManager_TitleChanged(object sender, TitleChangedEventArgs e)
    {
        if (e.ResourceId == this.GenericResourceInstance.Id)
        {
            this.DesignModeControl.SetResourceTitle(e.Title);
            this._resourceControl.ResourceInstanceGeneric.MarkAsUnsaved();
        }
    }

    private void EventManager_TitleRemoved(object sender, TitleRemovedEventArgs e)
    {
        if (e.ResourceId == this.GenericResourceInstance.Id)
        {
            this.DesignModeControl.RemoveResourceTitle();
            this._resourceControl.ResourceInstanceGeneric.MarkAsUnsaved();
        }
    }

    /// <summary>
    /// Either saves the current resource after name validation, or reloads the reference without
    /// saving, and then switches mode. A request for Design is redirected to the remembered
    /// ResourceViewMode; for example, a designer's first switch lands in Design.
    /// </summary>
    private void SwitchViewMode(object sender, SwitchViewModeEventArgs e)
    {
        if (this._resourceControl == null) { return; }

        if (e.SaveResource)
        {
            this.ValidateAndSaveResource(this.ResourceReference.ResourceForWrite);
        }
        else
        {
            this.RefreshResourceReference();
        }

        this.ChangeViewMode(e.ViewMode == ResourceControlType.Design ? this.ResourceViewMode : e.ViewMode, e.Force);
    }

    /// <summary>
    /// Resolves the server connection from the posted data source id and stops if none is found.
    /// Cube resources get a new cube connection, which is captioned and saved as the default.
    /// Server-only resources get the server connection. In both cases the resource is marked
    /// unsaved and listeners are notified.
    /// </summary>
    private void SetConnection(object sender, SetConnectionEventArgs e)
    {
        if (this._resourceControl == null) { return; }

        var serverConnection = this._connectionProvider.GetServerConnectionInfo(e.ConnectionInfo.DataSourceId);
        if (ServerConnectionInfo.IsNull(serverConnection)) { return; }

        var requiresCube = this.GenericResourceInstance as IRequiresACubeConnection;
        if (requiresCube != null)
        {
            var cubeConnection = this._connectionFactory.CreateCubeConnectionInfo(serverConnection, e.ConnectionInfo.DatabaseName, e.ConnectionInfo.CubeId);
            RequiresACubeConnection.UpdateConnectionCaptions(cubeConnection);
            cubeConnection.SaveDefault();
            requiresCube.Connection = cubeConnection;
        }
        else
        {
            var requiresServer = this.GenericResourceInstance as IRequiresAServerConnection;
            if (requiresServer != null) { requiresServer.ServerConnection = serverConnection; }
        }

        this.GenericResourceInstance.MarkAsUnsaved();
        this.NotifyConnectionChanged(this.GenericResourceInstance);
    }

    /// <summary>
    /// Used by SwitchViewMode and by the Override choice of the conflict box. Both skip the state,
    /// save-as and conflict checks of ConditionalSaveResource.
    /// </summary>
    private void ValidateAndSaveResource(Resource resource)
    {
        // The name is checked against the parent folder in the default culture; any status other
        // than Success is reported and nothing is saved.
        var status = this._resourceNameValidator.Validate(resource, resource.Parent, resource.Name.DefaultCultureValue);
        if (status == NameValidateStatus.Success)
        {
            this.SaveResource(resource);
            return;
        }

        InvalidResourceNameHelper.NotifyInvalidResourceName(this, status);
    }

    /// <summary>
    /// Only the repository call sits inside the logger's save scope. The default revision is
    /// passed, and the saved-resource steps follow once the scope has closed.
    /// </summary>
    private void SaveResource(Resource resource)
    {
        using (this._userActionLogger.Save(resource))
        {
            this._resourceRepository.SaveOrCreate(resource, default(ResourceRevision));
        }

        this.OnResourceSaved();
    }

    /// <summary>
    /// With CloseAfterSave the pane is closed, but only when this control sits inside a
    /// ResourcePane. Otherwise the pane collection is notified and the ribbon options are marked
    /// for refresh.
    /// </summary>
    private void OnResourceSaved()
    {
        if (this.DesignModeControl != null) { this.DesignModeControl.OnSaveCompleted(); }

        var pane = this.FindContainingPane() as ResourcePane;
        if (this.CloseAfterSave)
        {
            if (pane != null) { this.InvokeClosePane(); }
        }
        else
        {
            EventManager.Current.InvokePortalPaneCollectionChanged(this);
            this.MyOptionProvider.MarkAsDirty();
        }
    }

    /// <summary>
    /// Any other closed-args type, or any action besides "MarginsSelected", leaves the print
    /// settings untouched.
    /// </summary>
    private void PrintMarginsPopup_Closed(object sender, ModalPopupClosedEventArgs e)
    {
        var marginsArgs = e as MarginsClosedEventArgs;
        if (marginsArgs == null) { return; }

        if (marginsArgs.Action == "MarginsSelected")
        {
            ((GarmeFen.Resources.IHasPrintSettings)this.GenericResourceInstance).PrintSettings.Margins = marginsArgs.Margins;
            this._resourceControl.ResourceInstanceGeneric.MarkAsUnsaved();
            this.DesignModeControl.NotifyPrintPageSizeChanged();
        }
    }

    /// <summary>
    /// One message box serves several purposes. "Override" saves after name validation only,
    /// without the conflict check. "SaveAs" re-enters ConditionalSaveResource with the save-as
    /// dialog requested. Whatever the action, the pane then closes if CloseAfterMessage was set.
    /// </summary>
    private void MessageBox_Closed(object sender, ModalPopupClosedEventArgs e)
    {
        if (e.Action == "Override")
        {
            this.ValidateAndSaveResource(this.GenericResourceInstance);
        }
        else if (e.Action == "SaveAs")
        {
            this.ConditionalSaveResource(true, false);
        }

        if (this.CloseAfterMessage) { this.InvokeClosePane(); }
    }

    /// <summary>
    /// The item value is parsed as a SaveMode, and an unparseable value falls back to the enum
    /// default. A conflict is flagged when the stored copy is newer than this copy, unless
    /// ForceSave is requested. For example, stored at 10:05 and loaded at 10:00 shows the conflict
    /// box.
    /// </summary>
    internal void Ribbon_Save(object sender, OptionItemEventArgs e)
    {
        var saveAsHelper = new InteractiveResourceControlSaveAsHelper(ResourceViewIndex.Static);
        var saveMode = Enum.TryParse(e.Item.Value, out SaveMode parsedMode) ? parsedMode : default(SaveMode);
        var showSaveAs = saveAsHelper.ShouldShowSaveAs(this.GenericResourceInstance, saveMode);
        var showSaveConflict = saveMode != SaveMode.ForceSave
            && this.GenericResourceInstance.PersistedModifiedTime > this.GenericResourceInstance.Modified;
        this.ConditionalSaveResource(showSaveAs, showSaveConflict);
    }

    /// <summary>
    /// The pane closes immediately only when the save completed without a popup.
    /// </summary>
    public void Ribbon_SaveAndClose(object sender, OptionItemEventArgs e)
    {
        var saveAsHelper = new InteractiveResourceControlSaveAsHelper(ResourceViewIndex.Static);
        var showSaveAs = saveAsHelper.ShouldShowSaveAs(this.GenericResourceInstance, SaveMode.Save);
        var showSaveConflict = this.GenericResourceInstance.PersistedModifiedTime > this.GenericResourceInstance.Modified;
        if (this.ConditionalSaveResource(showSaveAs, showSaveConflict)) { this.InvokeClosePane(); }
    }

    /// <summary>
    /// The helper decides, for SaveAs mode, whether the save-as dialog is shown. The conflict check
    /// is the same time comparison used elsewhere.
    /// </summary>
    public void Ribbon_SaveAs(object sender, OptionItemEventArgs e)
    {
        var saveAsHelper = new InteractiveResourceControlSaveAsHelper(ResourceViewIndex.Static);
        var showSaveAs = saveAsHelper.ShouldShowSaveAs(this.GenericResourceInstance, SaveMode.SaveAs);
        var showSaveConflict = this.GenericResourceInstance.PersistedModifiedTime > this.GenericResourceInstance.Modified;
        this.ConditionalSaveResource(showSaveAs, showSaveConflict);
    }

    /// <summary>
    /// Sets CloseAfterSave instead of closing directly, so the pane also closes when the save
    /// finishes later through the Save As event, in OnResourceSaved.
    /// </summary>
    public void RequestSaveAndClose()
    {
        var saveAsHelper = new InteractiveResourceControlSaveAsHelper(ResourceViewIndex.Static);
        var showSaveAs = saveAsHelper.ShouldShowSaveAs(this.GenericResourceInstance, SaveMode.SaveAndClose);
        var showSaveConflict = this.GenericResourceInstance.PersistedModifiedTime > this.GenericResourceInstance.Modified;
        this.CloseAfterSave = true;
        this.ConditionalSaveResource(showSaveAs, showSaveConflict);
    }

    /// <summary>
    /// Remembers whether a save declined by the resource control wanted the save-as dialog.
    /// ResourceControlRequestedSave reads it back.
    /// </summary>
    private bool SaveAsMode
    {
        get { return this.StatePocket["SaveAsMode"] as bool? ?? false; }
        set { this.StatePocket["SaveAsMode"] = value; }
    }

    private bool CloseAfterSave
    {
        get { return this.StatePocket["CloseAfterSave"] as bool? ?? false; }
        set { this.StatePocket["CloseAfterSave"] = value; }
    }

    /// <summary>
    /// Steps in order: the state must be valid; the control must agree to proceed; then the save-as
    /// dialog or the conflict box, if needed; then name validation; then the save. The first step
    /// that stops returns false.
    /// </summary>
    private bool ConditionalSaveResource(bool showSaveAsDialog, bool showSaveConflictDialog)
    {
        if (!this.ResourceHasValidState()) { return false; }

        // When the control declines, the save-as choice is kept so that a later RequestSave from
        // the control can resume with it.
        if (!this._resourceControl.ProceedWithSave())
        {
            this.SaveAsMode = showSaveAsDialog;
            return false;
        }

        if (showSaveAsDialog)
        {
            this.LaunchSaveAsPopup();
            return false;
        }

        if (showSaveConflictDialog)
        {
            // Custom Override and SaveAs options plus a predefined Cancel. The keys are the enum
            // names, which MessageBox_Closed compares against the action.
            var conflictArgs = new SimpleMessageBoxDisplayArgs
            {
                Title = UserControlText.Title_ResourceSaveConflict,
                Message = UserControlText.Message_ResourceSaveConflict,
                Options = new Dictionary<string, CommandAction>()
            };
            conflictArgs.Options[SimpleMessageBoxOptions.Override.ToString()] = new CommandAction(UserControlText.Label_Override);
            conflictArgs.Options[SimpleMessageBoxOptions.SaveAs.ToString()] = new CommandAction(UserControlText.Label_SaveAs);
            conflictArgs.PredefinedOptions = SimpleMessageBoxOptions.Cancel;
            this._messageBoxPopup.Show(conflictArgs);
            return false;
        }

        var resource = this.GenericResourceInstance;
        var status = this._resourceNameValidator.Validate(resource, resource.Parent, resource.Name.DefaultCultureValue);
        if (status != NameValidateStatus.Success)
        {
            InvalidResourceNameHelper.NotifyInvalidResourceName(this, status);
            return false;
        }

        this.SaveResource(resource);
        // True only when the save was done immediately; every popup path returns false, so
        // Save and Close does not close a pane whose save is still pending.
        return true;
    }

    /// <summary>
    /// Only raises the request. The actual save happens in EventManager_ResourceSavedAs when the
    /// save-as event comes back.
    /// </summary>
    private void LaunchSaveAsPopup()
    {
        if (this.GenericResourceInstance == null) { throw new PortalException("Can't save a null resource object."); }

        EventManager.Current.RequestSaveResourceAs(this, new SaveResourceAsEventArgs { Resource = this.GenericResourceInstance });
    }

    /// <summary>
    /// Pulls the control's edits into the resource before validating. The two validation exception
    /// types are shown in a popup and return false; any other exception propagates.
    /// </summary>
    private bool ResourceHasValidState()
    {
        this.UpdateResource();
        try
        {
            this.GenericResourceInstance.Validate();
        }
        catch (ResourceNameValidationException ex)
        {
            this.ShowCannotSavePopup(ex.Message);
            return false;
        }
        catch (InvalidResourceStateException ex)
        {
            this.ShowCannotSavePopup(ex.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies the loaded control's edits into the resource.
    /// </summary>
    public void UpdateResource()
    {
        this._resourceControl.UpdateResource();
    }

    private void ShowCannotSavePopup(string message)
    {
        this._messageBoxPopup.Show(new SimpleMessageBoxDisplayArgs
        {
            Title = UserControlText.Message_CannotSaveTitle,
            Message = message,
            PredefinedOptions = SimpleMessageBoxOptions.Ok
        });
    }

    /// <summary>
    /// Ignores saves of other resources. The repository save and the logging of details share one
    /// timed activity. Then the usual saved-resource steps run and the client-side resource info is
    /// updated.
    /// </summary>
    private void EventManager_ResourceSavedAs(object sender, ResourceSavedAsEventArgs args)
    {
        if (args.ResourceId != this.GenericResourceInstance.Id) { return; }

        using (ITimedActivity activity = this._userActionLogger.SaveAs())
        {
            this._resourceRepository.SaveAs(this.GenericResourceInstance, args.DestinationFolderId, args.Name, args.Description);
            this._userActionLogger.SetDetails(activity, this.GenericResourceInstance);
        }

        this.OnResourceSaved();
        if (this.DesignModeControl != null) { this.DesignModeControl.UpdateClientResourceInfo(); }
    }

    /// <summary>
    /// Builds a new reference from the current id with no display name and gives it to both the
    /// container and the control, so later reads go through the fresh reference.
    /// </summary>
    private void RefreshResourceReference()
    {
        this.ResourceReferenceContainer.ResourceReference = new ResourceReference<Resource>(this.GenericResourceInstance.Id, (GarmeFen.Core.Localization.LocalizableString)null);
        this._resourceControl.ResourceReference = this.ResourceReference;
    }

    /// <summary>
    /// Converts the ribbon item value to an orientation and applies it.
    /// </summary>
    internal void Ribbon_Printing_Orientation(object sender, OptionItemEventArgs e)
    {
        var orientation = EnumTypeHelper.ToEnum<PrintPageOrientation>(e.Item.Value);
        this.SetPrintOrientation(orientation);
    }

    /// <summary>
    /// Requires a resource with print settings, since the cast fails otherwise. An unchanged size
    /// is a no-op. A change marks the resource unsaved, refreshes the ribbon and tells the design
    /// control to re-lay out the page.
    /// </summary>
    internal void Ribbon_Printing_PageSize(object sender, OptionItemEventArgs e)
    {
        var printable = (GarmeFen.Resources.IHasPrintSettings)this.GenericResourceInstance;
        var pageSize = EnumTypeHelper.ToEnum<PrintPageSize>(e.Item.Value);
        if (printable.PrintSettings.PageSize == pageSize) { return; }

        printable.PrintSettings.PageSize = pageSize;
        this._resourceControl.ResourceInstanceGeneric.MarkAsUnsaved();
        this.MyOptionProvider.MarkAsDirty();
        this.DesignModeControl.NotifyPrintPageSizeChanged();
    }

    /// <summary>
    /// Opens the margins popup with the current orientation and margins. The result is applied in
    /// PrintMarginsPopup_Closed.
    /// </summary>
    internal void Ribbon_Printing_Margins(object sender, OptionItemEventArgs e)
    {
        var printable = (GarmeFen.Resources.IHasPrintSettings)this.GenericResourceInstance;
        this._printMarginsPopup.Show(new MarginDisplayArgs
        {
            Title = UserControlText.Label_Margins,
            Orientation = printable.PrintSettings.Orientation,
            Margins = printable.PrintSettings.Margins
        });
    }

    /// <summary>
    /// Same pattern as page size: no-op when unchanged, otherwise mark unsaved, refresh options and
    /// notify the design control.
    /// </summary>
    internal void Ribbon_PageNumbering(object sender, OptionItemEventArgs e)
    {
        var pageNumbering = EnumTypeHelper.ToEnum<PageNumbering>(e.Item.Value);
        var printable = (GarmeFen.Resources.IHasPrintSettings)this.GenericResourceInstance;
        if (printable.PrintSettings.SectionOptions.PageNumbering == pageNumbering) { return; }

        printable.PrintSettings.SectionOptions.PageNumbering = pageNumbering;
        this._resourceControl.ResourceInstanceGeneric.MarkAsUnsaved();
        this.MyOptionProvider.MarkAsDirty();
        this.DesignModeControl.NotifyPrintPageSizeChanged();
    }

    /// <summary>
    /// Only server-connected resources are accepted. When only one connection is available, a
    /// message names the cube or data source; otherwise the connection popup opens without an error
    /// message.
    /// </summary>
    public void Ribbon_ChangeCube(object sender, OptionItemEventArgs e)
    {
        var requiresServer = this.GenericResourceInstance as IRequiresAServerConnection;
        var requiresCube = this.GenericResourceInstance as IRequiresACubeConnection;
        if (requiresServer == null) { throw new InvalidOperationException("Cannot change cube connection on non-olap resource"); }

        if (requiresServer.IsOnlyOneConnectionAvailable(this.ResourceConnectionManager))
        {
            this._messageBoxPopup.Show(new SimpleMessageBoxDisplayArgs
            {
                Title = UserControlText.Title_OnlyOneCube,
                Message = requiresCube != null
                    ? UserControlText.Message_OnlyOneCube.FormatWith(GetCubeCaption(requiresCube))
                    : UserControlText.Message_OnlyOneDataSource.FormatWith(requiresServer.ServerConnection.Caption),
                PredefinedOptions = SimpleMessageBoxOptions.Ok
            });
            return;
        }

        this.SetConnection(requiresServer, errorMessage: null);
    }

    /// <summary>
    /// Prefers the cube definition's caption and uses the connection's cube name when no definition
    /// is found.
    /// </summary>
    private static string GetCubeCaption(IRequiresACubeConnection requiresCube)
    {
        ICubeDefinition cubeDefinition = CubeDefinitionFactory.GetCubeDef(requiresCube.Connection);
        return cubeDefinition != null ? cubeDefinition.Caption : requiresCube.Connection.CubeName;
    }

    /// <summary>
    /// Refreshes data only when the design control is a refreshable view.
    /// </summary>
    public void Ribbon_RefreshData(object sender, OptionItemEventArgs e)
    {
        this.DesignModeControl.IfIs<IRefreshableView>(refreshableView => refreshableView.RefreshDataContent());
    }

    public void Ribbon_DebugViewResourceXml(object sender, OptionItemEventArgs e)
    {
        throw new Exception(this.GenericResourceInstance.Serialize().ToString().Replace("\r\n", "\n"));
    }

    /// <summary>
    /// On "ConnectionSet", listeners are notified and any error text from the popup is shown. On
    /// any other action, the pane is closed if the connection is still invalid, and the ribbon is
    /// refreshed either way.
    /// </summary>
    protected void ConnectionPopup_Closed(object sender, ModalPopupClosedEventArgs e)
    {
        var connectionArgs = e as SetConnectionClosedEventArgs;
        if (e.Action == "ConnectionSet")
        {
            this.NotifyConnectionChanged((Resource)connectionArgs.TargetResource);
            if (!string.IsNullOrEmpty(connectionArgs.ErrorMessage))
            {
                this._messageBoxPopup.Show(new SimpleMessageBoxDisplayArgs
                {
                    Title = UserControlText.MessageTitle_ConnectionError,
                    Message = connectionArgs.ErrorMessage,
                    PredefinedOptions = SimpleMessageBoxOptions.Ok
                });
            }
        }
        else
        {
            if (!this.ResourceHasValidConnection()) { this.InvokeClosePane(); }
            this.MyOptionProvider.MarkAsDirty();
        }
    }

    /// <summary>
    /// Informs the design control, runs the resource's deferred upgrade and reconfigures the
    /// navigation pane for the new connection.
    /// </summary>
    private void NotifyConnectionChanged(Resource targetResource)
    {
        this.DesignModeControl.ConnectionChanged();
        targetResource.DeferredUpgrade();
        this.UpdateNavigationPaneState();
    }

    /// <summary>
    /// Asks the loaded control for its navigation pane config and broadcasts it.
    /// </summary>
    private void UpdateNavigationPaneState()
    {
        EventManager.Current.InvokeNavigationPaneViewChanged(this, this._resourceControl.CreateNavigationPaneConfig());
    }

    /// <summary>
    /// Chooses the cube title when the resource needs a cube and the server title otherwise. The
    /// result returns through ConnectionPopup_Closed.
    /// </summary>
    private void SetConnection(IRequiresAServerConnection requiresAServerConnection, string errorMessage)
    {
        var title = requiresAServerConnection is IRequiresACubeConnection ? ModalPopupText.ConnectionToCube_Title : ModalPopupText.ConnectionToServer_Title;
        this._connectionPopup.Show(new SetConnectionDisplayArgs
        {
            Title = title,
            TitleImagePath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Cube_svg,
            TargetResource = requiresAServerConnection,
            ErrorMessage = errorMessage
        });
    }

    /// <summary>
    /// Reached only after ResourceHasValidConnection returned false, which requires the resource to
    /// implement IRequiresAServerConnection, so the cast holds. After a successful reset, a cube
    /// connection is saved as the default and listeners are notified.
    /// </summary>
    private bool ChangeConnectionToADefault()
    {
        var requiresServer = (IRequiresAServerConnection)this.GenericResourceInstance;
        var connectionReset = requiresServer.TryResetConnection(this.ResourceConnectionManager);
        if (connectionReset)
        {
            requiresServer.IfIs<IRequiresACubeConnection>(cc =>
            {
                cc.Connection.SaveDefault();
                this.NotifyConnectionChanged((Resource)cc);
            });
        }

        return connectionReset;
    }

    /// <summary>
    /// Sets the pane to close once the message is dismissed.
    /// </summary>
    private void InformInvalidCubeConnection()
    {
        this.CloseAfterMessage = true;
        this._messageBoxPopup.Show(new SimpleMessageBoxDisplayArgs
        {
            Title = UserControlText.Title_InvalidCubeConnection,
            Message = UserControlText.Message_ConsumerInvalidCube,
            PredefinedOptions = SimpleMessageBoxOptions.Ok
        });
    }

    /// <summary>
    /// Same as above, but for an inherited cube connection.
    /// </summary>
    private void InformInvalidInheritedCubeConnection()
    {
        this.CloseAfterMessage = true;
        this._messageBoxPopup.Show(new SimpleMessageBoxDisplayArgs
        {
            Title = UserControlText.Title_InvalidCubeConnection,
            Message = UserControlText.Message_CubeNotProcessed,
            PredefinedOptions = SimpleMessageBoxOptions.Ok
        });
    }

    /// <summary>
    /// Toggles: clears the homepage when it already points at this resource, otherwise sets it. The
    /// profile is saved in both cases.
    /// </summary>
    internal void Ribbon_SetAsHomepage(object sender, OptionItemEventArgs e)
    {
        if (Equals(this._profileOptions.ResourceHomepage, this.ResourceReference))
        {
            this._profileOptions.ClearHomepage();
        }
        else
        {
            this._profileOptions.ResourceHomepage = this.ResourceReference;
        }

        this._profileOptions.Save(ProfileService.Static);
    }

    /// <summary>
    /// Toggles favourite status by resource id: adds it when absent, removes it when present.
    /// </summary>
    internal void Ribbon_SetAsFavorite(object sender, OptionItemEventArgs e)
    {
        var resourceId = ((IResourcePointer)this.ResourceReference).Id;
        if (!this._favoritesRepository.IsFavorite(resourceId))
        {
            this._favoritesRepository.Add(resourceId);
            return;
        }

        this._favoritesRepository.Remove(resourceId);
    }

    internal void Ribbon_EditTitle(object sender, OptionItemEventArgs e)
    {
        EventManager.Current.RequestEditTitle(this, new EditTitleEventArgs(this.GenericResourceInstance));
    }

    public void Ribbon_Email(object sender, OptionItemEventArgs e)
    {
        EventManager.Current.RequestEmailResource(sender, new EmailResourceEventArgs(this.ResourceReference));
    }

    /// <summary>
    /// Acts only in the active pane and only on diagnosis exceptions. Outside Design mode,
    /// designers are switched to Design and everyone else gets a localized query error. The faulty
    /// query part is then exposed in the expression editor.
    /// </summary>
    private void EventManager_OnQueryError(object sender, QueryErrorEventArgs e)
    {
        if (!this.IsActivePane) { return; }

        if (!(e.QueryException is QueryPartDiagnosisException diagnosisException)) { return; }

        if (this.ViewMode != ResourceControlType.Design)
        {
            if (SecurityService.CanDesignType(this.GenericResourceInstance, User.CurrentUser))
            {
                this.ChangeViewMode(ResourceControlType.Design);
            }
            else
            {
                throw new LocalizedException("Error running OLAP query", PelvazoText.QueryError_Basic, PelvazoText.QueryError_Basic, e.QueryException);
            }
        }

        var templateEditor = this.DesignModeControl as IExpressionTemplateEditor;
        if (templateEditor == null) { throw new InvalidOperationException("Something broke in the query, but our current resource control isn't an IExpressionTemplateEditor."); }

        templateEditor.ExposeFaultyQueryPart(diagnosisException);
    }

    /// <summary>
    /// Only the active pane updates the navigation pane after the pane collection changes.
    /// </summary>
    private void EventManager_PortalTabCollectionChanged(object sender, EventArgs e)
    {
        if (!this.IsActivePane) { return; }

        this.UpdateNavigationPaneState();
    }

    /// <summary>
    /// In the active pane, marks the resource unsaved, refreshes data if the control supports it,
    /// and requests an update of the control.
    /// </summary>
    private void EventManager_OnActiveResourceChanged(object sender, EventArgs eventArgs)
    {
        if (!this.IsActivePane) { return; }

        this._resourceControl.ResourceInstanceGeneric.MarkAsUnsaved();
        this.DesignModeControl.IfIs<IRefreshableView>(rv => rv.RefreshDataContent());
        ((Control)this._resourceControl).RequestUpdate();
    }

    /// <summary>
    /// A resource type missing from the view index advertises no modes.
    /// </summary>
    private IEnumerable<ResourceControlType> GetResourceAdvertisedViewModes()
    {
        return ResourceViewIndex.Static.ContainsKey(this.ResourceReference.ResourceTypeName)
            ? ResourceViewIndex.Static[this.ResourceReference.ResourceTypeName].AdvertisedViewModes
            : Enumerable.Empty<ResourceControlType>();
    }

    /// <summary>
    /// Default when the type advertises it, Design otherwise; for example, an unindexed type
    /// defaults to Design.
    /// </summary>
    private ResourceControlType ResourceDefaultViewMode
    {
        get
        {
            return this.GetResourceAdvertisedViewModes().Contains(ResourceControlType.Default) ? ResourceControlType.Default : ResourceControlType.Design;
        }
    }

    /// <summary>
    /// No-op when the orientation is unchanged; otherwise it follows the same steps as the
    /// page-size change.
    /// </summary>
    private void SetPrintOrientation(PrintPageOrientation orientation)
    {
        var printable = this.GenericResourceInstance as GarmeFen.Resources.IHasPrintSettings;
        if (printable.PrintSettings.Orientation == orientation) { return; }

        printable.PrintSettings.Orientation = orientation;
        this._resourceControl.ResourceInstanceGeneric.MarkAsUnsaved();
        this.MyOptionProvider.MarkAsDirty();
        this.DesignModeControl.NotifyPrintPageSizeChanged();
    }

    private void ResourceControlRequestedSave(object sender, EventArgs e)
    {
        // The remembered flag drives the save-as dialog; the conflict check compares the stored
        // copy's modified time with this copy's own.
        this.ConditionalSaveResource(this.SaveAsMode, this.GenericResourceInstance.PersistedModifiedTime > this.GenericResourceInstance.Modified);
    }

    private void ResourceControlRequestedClose(object sender, EventArgs e)
    {
        this.InvokeClosePane();
    }

    /// <summary>
    /// Resources without a server connection always count as valid.
    /// </summary>
    private bool ResourceHasValidConnection()
    {
        var requiresServer = this.GenericResourceInstance as IRequiresAServerConnection;
        return requiresServer == null || requiresServer.IsConnectionValid(this.ResourceConnectionManager);
    }

    /// <summary>
    /// True only for cube resources whose connection is inherited.
    /// </summary>
    private bool ResourceHasInheritedConnection()
    {
        return this.GenericResourceInstance.IfIs<IRequiresACubeConnection, bool>(r => r.Connection is IInheritedCubeConnectionInfo);
    }

    private IResourceConnectionManager ResourceConnectionManager
    {
        get { return this._resourceConnectionManager; }
    }

    /// <summary>
    /// Skipped while the connection popup is open or outside resource view modes. If the connection
    /// is invalid: under the old UI an inherited connection only gets a message; otherwise a reset
    /// to a default is tried; if that fails, the old UI shows a popup and the new UI does nothing
    /// further.
    /// </summary>
    private void ValidateConnection()
    {
        if (this._connectionPopup.Shown || !this.ViewMode.IsResourceViewMode()) { return; }

        if (this.ResourceHasValidConnection()) { return; }

        var usingOldUI = !this._profileOptions.IsUsingNewUI();
        if (this.ResourceHasInheritedConnection() && usingOldUI)
        {
            this.InformInvalidInheritedCubeConnection();
            return;
        }

        if (this.ChangeConnectionToADefault()) { return; }

        if (usingOldUI) { this.ShowInvalidConnectionPopup(); }
    }

    /// <summary>
    /// Designers get the connection popup, with an explanation only for persisted resources. Other
    /// users are told the connection is invalid, and the pane closes.
    /// </summary>
    private void ShowInvalidConnectionPopup()
    {
        if (SecurityService.CanDesignType(this.GenericResourceInstance, User.CurrentUser))
        {
            this.SetConnection((IRequiresAServerConnection)this.GenericResourceInstance, this.GenericResourceInstance.IsPersisted ? this.GetInvalidConnectionMessage() : null);
            return;
        }

        this.InformInvalidCubeConnection();
    }

    /// <summary>
    /// The cube connection message is tried first; the server connection message is used when that
    /// yields null.
    /// </summary>
    private string GetInvalidConnectionMessage()
    {
        return this.GenericResourceInstance.IfIs<IRequiresACubeConnection, string>(c => this.ResourceConnectionManager.InvalidConnectionMessage(c.Connection))
            ?? this.GenericResourceInstance.IfIs<IRequiresAServerConnection, string>(c => this.ResourceConnectionManager.InvalidConnectionMessage(c.ServerConnection));
    }

    /// <summary>
    /// Forwards the theme command to the design control.
    /// </summary>
    public void Ribbon_ApplyTheme(object sender, OptionItemEventArgs eventArgs)
    {
        this.DesignModeControl.Ribbon_ApplyTheme(sender, eventArgs);
    }

    public void Ribbon_ApplyColor(object sender, OptionItemEventArgs eventArgs)
    {
        this.DesignModeControl.Ribbon_ApplyColor(sender, eventArgs);
    }
}
