/*
 * Lets the user manage an organization's roles: list the non-hidden roles in a DevExpress grid,
 * add and delete roles, and edit each role's action and folder permissions. When the focused row
 * changes, the client sends a custom data callback with the new row index and the role snapshots
 * it has collected so far. The server appends a snapshot of the focused role's permissions and
 * returns the list as JSON. The snapshot list travels between requests in the RoleMappingsField
 * hidden field: OnLoad reads it into RoleMappings and OnPreRender writes it back. AttemptSave
 * rebuilds the permissions of each changeable role from those snapshots and saves the role through
 * IRoles. Deletion goes through a Yes/No popup that OnInit creates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using DevExpress.Web.ASPxGridView;
using Serilog;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Modules;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.Settings
{
    /// <summary>
    /// Edit user roles 
    /// </summary>
    public class RolesManagement : SettingsControl
    {
        #region Fields

        /// <summary>
        /// Confirmation popup created in OnInit; its Closed event deletes the focused role only
        /// when the user answers Yes.
        /// </summary>
        private ModalPopupContainer _confirmDeletePopup;
        private IFolderPermissionActionDisplayBuilder _folderPermissionActionDisplayBuilder;

        private IRoles _roles;
        private Organization _organization;
        private ILicenseStore _licenseStore;

        protected HtmlInputHidden RoleMappingsField;
        protected ASPxGridView RolesGridView;
        protected Label NewRole;
        protected TextBox NewRoleName;
        protected Button AddNewRole;
        protected Label AddRoleMessage;
        protected Repeater PermissionTypes;
        protected Repeater FolderPermissionActions;
        protected PlaceHolder PopupPlaceholder;

        #endregion

        public RolesManagement()
        {
            // The four services are stored by the delegate passed to FakeInjection.Construct.With;
            // every lookup, create, save and delete in this control goes through these fields.
            FakeInjection.Construct.With<IFolderPermissionActionDisplayBuilder, IRoles, Organization, ILicenseStore>(
                delegate(
                    IFolderPermissionActionDisplayBuilder folderPermissionActionDisplayBuilder,
                    IRoles roles,
                    Organization organization,
                    ILicenseStore licenseStore)
                    {
                        _folderPermissionActionDisplayBuilder = folderPermissionActionDisplayBuilder;
                        _roles = roles;
                        _organization = organization;
                        _licenseStore = licenseStore;
                    });
        }

        #region User Properties

        /// <summary>
        /// Starts empty on each request; OnLoad replaces it when the hidden field has content, and
        /// a failed save clears it.
        /// </summary>
        List<SingleRole> _roleMappings = new List<SingleRole>();

        //The requirement for _roleMappings to be a list which maps over elements is from the nature of
        //how the UI works. In order to avoid thousands of postbacks, and loss of user experience, the
        //settings object stored on the server has to effectively be a snapshot of the UI at the time
        //of the last client-driven modification It is only on save when that object is dehydrated to
        //perform actual changes on the server.
        List<SingleRole> RoleMappings
        {
            get { return _roleMappings; }
            set { _roleMappings = value; }
        }

        string RolesGridViewClientName
        {
            get {
                // Adding the UniqueID keeps grid client names distinct between instances, e.g.
                // "ctl00$Settings" becomes "ctl00$SettingsRolesGrid"; the same name is passed to
                // script as GridViewId.
                return UniqueID + "RolesGrid";
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the grid's custom data callback. The parameters are JSON for FocusChangedArgs. A
        /// null Roles list becomes an empty list, and a negative index, such as the -1 set at
        /// client init, returns the list with nothing added. Otherwise a snapshot of the focused
        /// role is appended, and the whole list is returned as JSON.
        /// </summary>
        protected void RolesGridView_CustomDataCallback(object sender, ASPxGridViewCustomDataCallbackEventArgs e)
        {
            var focusChanged = JavaScriptHelper.GetJsonObject<FocusChangedArgs>(e.Parameters);

            // The focused index must be set before GetRow so the role is read at the index the
            // client sent.
            RolesGridView.FocusedRowIndex = focusChanged.FocusedRowIndex;

            var roleMappings = focusChanged.Roles ?? new List<SingleRole>();

            // Flattens the authorized explicit actions of every permission type that
            // PermissionTypesDataSource yields, which is the same set the permission repeaters
            // show.
            var actionEnums = PermissionTypesDataSource.SelectMany(Permissions.GetAuthorizedExplicitActionEnums);
            var displayFolderPermissions = DisplayedFolderPermissions();

            if(RolesGridView.FocusedRowIndex >= 0)
            {
                var role = (Role)RolesGridView.GetRow(RolesGridView.FocusedRowIndex);

                // Built-in admin and partner roles get Changeable false, so AttemptSave skips
                // them. FolderPermissions is a deferred Select that is evaluated when the result
                // is serialized below.
                roleMappings.Add(new SingleRole
                                     {
                                         RoleName = role.LocalizedName,
                                         RoleId = role.Id,
                                         Permissions = actionEnums.Select(a => CreateClientPermission(a, role)).ToList(),
                                         FolderPermissions = displayFolderPermissions.Select(fp => CreateClientFolderPermission(fp, role)),
                                         Changeable = !role.IsBuiltInAdminRole && !role.IsBuiltInPartnerRole
                                     });
            }

            e.Result = JavaScriptHelper.GetJsonString(roleMappings);
        }

        /// <summary>
        /// Checked reflects whether the role's action list already contains this action name;
        /// ReadOnly follows IsPermissionReadOnly.
        /// </summary>
        private static ClientPermission CreateClientPermission(Enum action, Role role)
        {
            var actionName = Permissions.GetActionName(action);
            return new ClientPermission
                       {
                           Action = actionName,
                           Checked = role.Permissions.Actions.Contains(actionName),
                           ReadOnly = IsPermissionReadOnly(role, actionName)
                       };
        }

        /// <summary>
        /// Uses the role's first folder permission with a matching action name; when the role has
        /// none, both folder flags are false.
        /// </summary>
        private static ClientFolderPermission CreateClientFolderPermission(Enum action, Role role)
        {
            var actionName = Permissions.GetActionName(action);
            var folderPermission = role.FolderPermissions.FirstOrDefault(fp => fp.PermissionAction == actionName);
            return new ClientFolderPermission
                       {
                           Action = actionName,
                           ApplyToPublicFolder = folderPermission?.ApplyToPublicFolder ?? false,
                           ApplyToPersonalFolder = folderPermission?.ApplyToPersonalFolder ?? false,
                           ReadOnly = IsPermissionReadOnly(role, actionName)
                       };
        }

        /// <summary>
        /// The popup is added to Controls on every init so its Closed handler can fire on postback.
        /// The message label starts hidden and appears only after DisplayErrorText or
        /// DisplaySuccessText.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            _confirmDeletePopup = new ModalPopupContainer
                                         {
                                             ControlType = typeof(SimpleMessageBox),
                                             ID = "ConfirmDeletePopup"
                                         };
            _confirmDeletePopup.Closed += ConfirmDeletePopup_OptionSelected;
            Controls.Add(_confirmDeletePopup);

            AddRoleMessage.Visible = false;
        }

        /// <summary>
        /// An empty hidden field leaves RoleMappings as the empty list; otherwise the field's JSON
        /// replaces it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if(RoleMappingsField.Value.IsNotEmpty())
            {
                RoleMappings = JavaScriptHelper.GetJsonObject<List<SingleRole>>(RoleMappingsField.Value);
            }
        }

        /// <summary>
        /// Wires the grid's client events to this control's script object. Sorting calls
        /// clientSideSort. Init resets _roleRowIndex to -1 and then reports focus. Focus changes
        /// call clientSideFocusRowChanged.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RolesGridView.ClientInstanceName = RolesGridViewClientName;

            RolesGridView.ClientSideEvents.ColumnSorting = "function () { " + this.JavaScriptObjectName() + ".clientSideSort(); }";
            RolesGridView.ClientSideEvents.Init = "function(s, e)  { " + this.JavaScriptObjectName() +
                                                  "._roleRowIndex = -1; " + this.JavaScriptObjectName() + ".clientSideFocusRowChanged(s, e); }";
            RolesGridView.ClientSideEvents.FocusedRowChanged = "function() { " + this.JavaScriptObjectName() +
                                                               ".clientSideFocusRowChanged(); }";

            // Rebinding on every load gives the grid a List<Role> DataSource, which
            // AddNewRole_Click casts and GetRow reads.
            PopulateRoleGridView();
            PopulatePermissionActions();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            //This assignment needs to be in OnPreRender to ensure it is after the focus changed event firing, if raised
            RoleMappingsField.Value = JavaScriptHelper.GetJsonString(RoleMappings);
        }

        #region Events

        /// <summary>
        /// An empty name shows an error. A name equal to an existing role's Name.Value shows an
        /// error and focuses that role's row. The comparison uses ==, so with an existing
        /// "Editors", typing "Editors" focuses that row, but "editors" creates a new role.
        /// </summary>
        protected void AddNewRole_Click(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(NewRoleName.Text))
            {
                DisplayErrorText(SettingsText.Label_RoleEmpty);
                return;
            }

            var existingRole = ((List<Role>)RolesGridView.DataSource).Find(r => r.Name.Value == NewRoleName.Text);

            if(existingRole != null)
            {
                DisplayErrorText(SettingsText.Label_RoleExists);
                // The grid is searched by LocalizedName, which CreateRole also uses to focus a new
                // row.
                RolesGridView.FocusedRowIndex = RolesGridView.FindVisibleIndexByKeyValue(existingRole.LocalizedName);
                return;
            }

            CreateRole();
        }

        /// <summary>
        /// Applies any changes made to roles and thier permissions.
        /// </summary>
        public override bool AttemptSave()
        {
            // Walks every snapshot. Unchangeable snapshots are skipped. Each remaining role is
            // reloaded for writing, its action and folder permissions are replaced from the
            // snapshot, and it is saved. Names of roles whose save throws SecurityException are
            // gathered, and the other roles are still processed.
            var invalidRoles = new List<string>();
            foreach (var roleMapping in RoleMappings)
            {
                if(!roleMapping.Changeable)
                {
                    // Neither administrators nor partner roles can be changed, yet they can be saved.
                    continue;
                }

                // The built-in checks are repeated on the stored role, so a snapshot with
                // Changeable true still cannot change an admin or partner role.
                var role = Role.GetRoleForWrite(roleMapping.RoleId);

                if(role.IsBuiltInAdminRole || role.IsBuiltInPartnerRole)
                {
                    continue;
                }

                //Hydrate role with updated permissions

                role.Permissions = new Permissions();
                // Permissions are replaced wholesale. Kept actions are those that are checked and
                // not read-only, plus Visualization, which is kept even when unchecked.
                var setPermissions = from action in roleMapping.Permissions
                                     where (action.Checked && !IsPermissionReadOnly(role, action.Action)) ||
                                           DependantReadOnlyPermissions.Actions.Contains(action.Action)
                                     select action.Action;
                role.Permissions.Add(setPermissions);

                // Folder entries that are read-only are dropped unless they are Visualization. The
                // flags of the rest come from the snapshot, and the required portal role folder
                // permissions are always appended.
                role.FolderPermissions =
                    roleMapping.FolderPermissions.Where(fp => !IsPermissionReadOnly(role, fp.Action) ||
                                                              DependantReadOnlyPermissions.Actions.Contains(fp.Action))
                        .Select(fp => new FolderPermission(fp.Action, fp.ApplyToPublicFolder, fp.ApplyToPersonalFolder))
                        .Concat(DefaultRolePermissions.RequiredPortalRoleFolderPermissions);

                try
                {
                    _roles.Save(role);
                }
                catch (SecurityException ex)
                {
                    Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
                    invalidRoles.Add(role.LocalizedName);
                }
            }

            // With no failed roles, the save counts as a success.
            if (invalidRoles.None()) 
                return true;

            // Clearing the list makes OnPreRender render an empty JSON list, so the next postback
            // starts with no snapshots.
            RoleMappings.Clear();
            ShowSimpleMessage(SettingsText.Title_SaveFailed, SettingsText.Message_FollowingRolesNotSaved.FormatWith(invalidRoles.FormatHtmlList()));
            return false;
        }

        /// <summary>
        /// The custom delete button focuses the clicked row and asks for confirmation. The role
        /// name is formatted into the message with the invariant culture. The deletion happens in
        /// ConfirmDeletePopup_OptionSelected.
        /// </summary>
        protected void RolesGridView_DeleteRole(object sender, ASPxGridViewCustomButtonCallbackEventArgs e)
        {
            RolesGridView.FocusedRowIndex = e.VisibleIndex;

            var role = (Role)RolesGridView.GetRow(RolesGridView.FocusedRowIndex);

            _confirmDeletePopup.Show(
                new SimpleMessageBoxDisplayArgs
                    {
                        Title = SettingsText.MessageTitle_ConfirmDelete,
                        Message = string.Format(
                            CultureInfo.InvariantCulture,
                            SettingsText.MessageText_ConfirmRoleDelete,
                            role.LocalizedName),
                        PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No
                    });
        }

        /// <summary>
        /// Hides the delete button on built-in admin, viewer and partner rows; a row that cannot be
        /// read is left unchanged.
        /// </summary>
        protected void RolesGridView_InitializeButton(object sender, ASPxGridViewCustomButtonEventArgs e)
        {
            var role = (Role)((ASPxGridView)sender).GetRow(e.VisibleIndex);

            if(role == null)
                return;

            if (role.IsBuiltInAdminRole || role.IsBuiltInViewerRole || role.IsBuiltInPartnerRole)
            {
                // builtIn roles cannot be deleted - hide the delete button
                e.Visible = DevExpress.Utils.DefaultBoolean.False;
            }
        }

        #endregion

        #region Event Handling

        private void ShowSimpleMessage(string title, string message)
        {
            EventManager.Current.ShowSimpleMessageBox(this, title, message); 
        }

        /// <summary>
        /// Closed arguments of any other type, or any answer other than Yes, leave the role in
        /// place.
        /// </summary>
        private void ConfirmDeletePopup_OptionSelected(object sender, ModalPopupClosedEventArgs e)
        {
            var args = e as SimpleMessageBoxClosedEventArgs;

            if(args == null)
                return;

            if(args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                DeleteFocusedRole();
            }
        }

        #endregion

        #region Role Managment

        /// <summary>
        /// Creates the role in the current organization and clears the text box. It then rebinds
        /// the grid so the new role appears and focuses its row by localized name.
        /// </summary>
        private void CreateRole()
        {
            var role = Role.New(_organization);
            role.Name = new LocalizableString(NewRoleName.Text); 
            _roles.Create(role);
            NewRoleName.Text = string.Empty;

            DisplaySuccessText(SettingsText.Label_RoleAdded);
            PopulateRoleGridView();
            RolesGridView.FocusedRowIndex = RolesGridView.FindVisibleIndexByKeyValue(role.LocalizedName);
        }

        /// <summary>
        /// Binds first so GetRow reads current data at the index RolesGridView_DeleteRole focused.
        /// The deleted role's snapshot is removed so AttemptSave does not try to write it. The grid
        /// is then rebound and the control asks for an update.
        /// </summary>
        private void DeleteFocusedRole()
        {
            PopulateRoleGridView();

            var role = (Role)RolesGridView.GetRow(RolesGridView.FocusedRowIndex);
            _roles.Delete(role);
            RoleMappings.RemoveAll(r => r.RoleId == role.Id);

            PopulateRoleGridView();
            this.RequestUpdate();
        }

        /// <summary>
        /// The only place the grid's DataSource is set, always as a List&lt;Role&gt; of the
        /// organization's non-hidden roles.
        /// </summary>
        private void PopulateRoleGridView()
        {
            //Portal doesn't support hidden roles, so filter these from the grid
            var roles = _roles.Organization(_organization.TypedId).Where(r => !r.IsHiddenRole).ToList();

            RolesGridView.DataSource = roles;
            RolesGridView.DataBind();
        }

        #endregion

        #region Permissions

        private void PopulatePermissionActions()
        {
            PermissionTypes.DataSource = PermissionTypesDataSource;
            PermissionTypes.DataBind();

            PopulateFolderPermissionActions();
        }

        /// <summary>
        /// An iterator, so the license is read again on every enumeration. Organization and
        /// resource design permissions are always yielded. Partner permissions are yielded only
        /// when partner access is switched on, the license lists partner email domains, and
        /// solution editing is limited to partners.
        /// </summary>
        IEnumerable<IPermissionActionInfo> PermissionTypesDataSource
        {
            get
            {
                yield return OrganizationPermissionActionInfo.Instance;
                yield return ResourceDesignPermissionActionInfo.Instance;
                var license = _licenseStore.GetLicense();
                if (CoreSwitch.PartnerAccess.Enabled && license.PartnerEmailDomains.Any() && license.EnableEditingSolution == GalveDor.Core.Licensing.New.EnableEditingSolution.PartnersOnly)
                {
                    yield return PartnerPermissionActionInfo.Instance;
                }
            }
        }

        private void PopulateFolderPermissionActions()
        {
            FolderPermissionActions.Visible = true;
            // Each resource action becomes a display item, ordered by its localized name.
            FolderPermissionActions.DataSource = DisplayedFolderPermissions().Select(_folderPermissionActionDisplayBuilder.BuildFolderPermissionItem).OrderBy(i => i.LocalizedPermissionAction);
            FolderPermissionActions.DataBind();
        }

        private static IEnumerable<Enum> DisplayedFolderPermissions()
        {
            return Permissions.GetAuthorizedExplicitActionEnums(ResourcePermissionActionInfo.Instance);
        }

        /// <summary>
        /// Fills the nested PermissionActions repeater of each permission type. Only actions
        /// without a required permission are listed there; dependent actions appear under their
        /// base action through PermissionActions_ItemDataBound.
        /// </summary>
        protected void PermissionTypes_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var item = e.Item.DataItem as IPermissionActionInfo;

            if(item == null)
                return;

            //Having RolesManagement implement IRepeaterItemTemplate is not feasible, because when nested repeaters
            //try to raise the ItemDataBound event, it goes to the first IRepeaterItemTemplate it finds - which is
            //not necessarily the control containg them, but can be an anceestor (like this control).
            var permissionActions = (Repeater)e.Item.FindControl("PermissionActions");

            permissionActions.DataSource = Permissions.GetAuthorizedExplicitActionEnums(item)
                .Where(permission => Permissions.GetRequiredPermission(permission) == null)
                .Select(BuildItem)
                .OrderBy(i => i.LocalizedPermissionAction);

            permissionActions.DataBind();
        }

        protected void PermissionActions_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var item = e.Item.DataItem as ActionDisplay;

            if(item == null)
                return;

            var dependentPermissionActions = (Repeater)e.Item.FindControl("DependentPermissionActions");

            // When the action id cannot be turned back into an enum, the dependent repeater is not
            // bound.
            var baseEnum = Permissions.PermissionActionToEnum(item.PermissionActionId, item.PermissionAction.GetType());

            if(baseEnum != null)
            {
                var authorizedPermissionActions = Permissions.GetAuthorizedExplicitActionEnums(item.PermissionAction.GetType());

                // Dependent actions the current user is not authorized for are filtered out, and
                // the rest are ordered by localized name.
                dependentPermissionActions.DataSource = Permissions.GetDependentPermissionActions(baseEnum)
                    .Where(action => authorizedPermissionActions.Contains(action))
                    .Select(BuildItem)
                    .OrderBy(i => i.LocalizedPermissionAction);
                dependentPermissionActions.DataBind();
            }
        }

        private ActionDisplay BuildItem(Enum action)
        {
            var actionName = Permissions.GetActionName(action);
            return new ActionDisplay
                       {
                           PermissionAction = action,
                           PermissionActionId = actionName,
                           LocalizedPermissionAction = action.GetLocalized(),
                           LocalizedPermissionActionDescription = GetLocalizedDescription(action)
                       };
        }

        /// <summary>
        /// An action is read-only for every action of a built-in admin or partner role, for the
        /// partner ReadOnly action, for Visualization, and for a built-in viewer role when the
        /// action is not in the default viewer set. For example, a viewer role with an action
        /// outside DefaultRolePermissions.Viewer gets a disabled checkbox.
        /// </summary>
        private static bool IsPermissionReadOnly(Role role, string actionId)
        {
            return role.IsBuiltInAdminRole || role.IsBuiltInPartnerRole || PartnerReadOnlyPermissions.Actions.Contains(actionId) || (role.IsBuiltInViewerRole && IsReadOnlyViewerPermission(actionId)) || DependantReadOnlyPermissions.Actions.Contains(actionId);
        }

        /// <summary>
        /// Builds a new Permissions instance on every access.
        /// </summary>
        private static Permissions PartnerReadOnlyPermissions => 
            new Permissions(new Enum[] { PartnerPermissionAction.ReadOnly });

        private static Permissions DependantReadOnlyPermissions => 
            new Permissions(new Enum[] { ResourceDesignPermissionAction.Visualization });

        private static bool IsReadOnlyViewerPermission(string action)
        {
            return !DefaultRolePermissions.Viewer.Actions.Contains(action);
        }

        private static string GetLocalizedDescription(Enum action)
        {
            // Only Configuration gets a description that depends on the license; every other
            // action uses its standard localized description.
            return action.Equals(ResourceDesignPermissionAction.Configuration) ? LocalizedDescriptionForConfiguration : action.GetLocalizedDescription();
        }

        /// <summary>
        /// Both features licensed gives the full description, reporting alone or data modeling
        /// alone gives the matching text, and neither gives an empty string.
        /// </summary>
        private static string LocalizedDescriptionForConfiguration
        {
            get
            {
                var isReportingLicensed = LicensedFeaturesProvider.Instance.IsLicensed("Feature.Reporting");
                var isDataModelLicensed = LicensedFeaturesProvider.Instance.IsLicensed(Permissions.GetActionName(ResourceDesignPermissionAction.DataModeling));

                if (isDataModelLicensed && isReportingLicensed)
                {
                    return SecurityText.ResourceDesignPermissionAction_Configuration_FullyLicensed_Desc;
                }
                return isReportingLicensed ? SecurityText.ResourceDesignPermissionAction_Configuration_ReportingLicensed_Desc : isDataModelLicensed ? SecurityText.ResourceDesignPermissionAction_Configuration_DataModelLicensed_Desc : string.Empty;
            }
        }

        #endregion

        #region Error and Success Messages

        /// <summary>
        /// Shares the AddRoleMessage label with DisplaySuccessText; the two differ only in CSS
        /// class and text.
        /// </summary>
        private void DisplayErrorText(string text)
        {
            AddRoleMessage.CssClass = "ErrorLabel";
            AddRoleMessage.Visible = true;
            AddRoleMessage.Text = text;
        }

        private void DisplaySuccessText(string text)
        {
            AddRoleMessage.CssClass = "SuccessLabel";
            AddRoleMessage.Visible = true;
            AddRoleMessage.Text = text;
        }

        #endregion

        /// <summary>
        /// Registers the client type under this class's full name with the grid's client name; the
        /// base class adds NavigationPaneConfig and ReadOnly.
        /// </summary>
        protected override ExtractableScriptControlDescriptor GetSettingsControlScriptDescriptor()
        {
            var descriptor = new ExtractableScriptControlDescriptor(typeof(RolesManagement).FullName, ClientID);

            descriptor.AddProperty("UniqueId", this.UniqueID);
            descriptor.AddProperty("GridViewId", RolesGridViewClientName);

            return descriptor;
        }

        public override IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        #endregion

        #region ActionDisplay class

        /// <summary>
        /// Row model bound by the permission repeaters; PermissionActionId holds the action name
        /// used in snapshots.
        /// </summary>
        private class ActionDisplay
        {
            public string LocalizedPermissionAction { get; set; }

            public string LocalizedPermissionActionDescription { get; set; }

            public Enum PermissionAction { get; set; }

            public string PermissionActionId { get; set; }
        }

        #endregion

        #region FocusChangeArgs class

        /// <summary>
        /// Payload deserialized from the grid callback's parameters.
        /// </summary>
        [Serializable]
        class FocusChangedArgs
        {
            public int FocusedRowIndex;
            public List<SingleRole> Roles;
        }

        /// <summary>
        /// One role's snapshot as exchanged with the client and stored in the hidden field;
        /// Changeable is true on construction.
        /// </summary>
        [Serializable]
        class SingleRole
        {
            public string RoleName;

            public Guid RoleId;

            public List<ClientPermission> Permissions = new List<ClientPermission>();

            public IEnumerable<ClientFolderPermission> FolderPermissions = new List<ClientFolderPermission>();

            public bool Changeable = true;
        }

        [Serializable]
        class ClientPermission
        {
            public string Action;
            public bool Checked;
            public bool ReadOnly;
        }

        /// <summary>
        /// Folder permission flags exchanged with the client; AttemptSave rebuilds FolderPermission
        /// objects from them.
        /// </summary>
        [Serializable]
        public class ClientFolderPermission
        {
            public string Action;
            public bool ApplyToPublicFolder;
            public bool ApplyToPersonalFolder;
            public bool ReadOnly;
        }

        #endregion
    }
}
