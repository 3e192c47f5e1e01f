/*
 * Lists the visible user profiles in a settings grid, one row per profile with its license user
 * type, roles and organization, and lets a profile be deleted after confirmation. OnInit rebuilds
 * ProfileTuples and binds the grid on each request, and later handlers rely on that list to map a
 * grid row back to a User by full name plus hash code. The grid's delete callback focuses the
 * clicked row and opens a message box. Choosing Yes in that box deletes the focused user, rebinds
 * the grid and requests an update. A detail grid lists the resources whose policy maps the chosen
 * user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Modules;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.Settings
{
    public class UserProfiles : SettingsControl
    {
        private ModalPopupContainer _messagePopup;

        private ILicenseStore _licenseStore;
        private ILicenseUserTypeProvider _licenseUserTypeProvider;
        private DegreeOfParallelismSetting _degreeOfParallelismSetting;

        protected HtmlGenericControl Statistics;
        protected HtmlTableRow UserCountRow;
        protected Label ProfileStatistics_UserCount;
        protected HtmlTableRow ViewerCountRow;
        protected Label ProfileStatistics_ViewerCount;
        protected global::DevExpress.Web.ASPxGridView.ASPxGridView UserGridView;

        public UserProfiles()
        {
            // The callback stores the three services that BuildProfileDisplayItem and
            // PopulateUserGridView read, so they are set here, before OnInit builds the grid.
            GarmeFen.Portal.Modules.FakeInjection.Construct.With<ILicenseStore, ILicenseUserTypeProvider, DegreeOfParallelismSetting>(
                (licenseStore, licenseUserTypeProvider, degreeOfParallelismSetting) =>
                    {
                        _licenseStore = licenseStore;
                        _licenseUserTypeProvider = licenseUserTypeProvider;
                        _degreeOfParallelismSetting = degreeOfParallelismSetting;
                    });
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            ReadOnly = true;

            // Prefixing with ClientID gives each instance of this control a distinct client name.
            // GetSettingsControlScriptDescriptor passes that name to script.
            UserGridView.ClientInstanceName = ClientID + "_UserGridView";

            // The popup is created in OnInit with the fixed ID "msgbox", so it exists with a
            // stable ID on every request and its Closed handler is wired before postback events
            // are raised.
            _messagePopup = new ModalPopupContainer {ControlType = typeof(SimpleMessageBox)};
            _messagePopup.ID = "msgbox";
            _messagePopup.Closed += ConfirmDeletePopup_OptionSelected;
            Controls.Add(_messagePopup);

            // Populating here fills ProfileTuples and the grid rows before the callback handlers
            // run, because SelectedUser and GetUserFromFullName read them.
            PopulateUserGridView();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // The statistics block and both count rows are hidden on every render, whatever was
            // set earlier in the page cycle.
            Statistics.Visible = false;
            UserCountRow.Visible = false;
            ViewerCountRow.Visible = false;
        }

        /// <summary>
        /// Pairs each visible profile with its GetBestOrganization result. It is rebuilt on each
        /// populate, so lookups see the profiles as they were at the last bind.
        /// </summary>
        private List<Tuple<IProfile, Organization>> ProfileTuples { get; set; }

        private User SelectedUser
        {
            get
            {
                // The grid row holds only display values, so the row at the focused index is
                // resolved back to a User through ProfileTuples.
                var display = (UsersDisplay)UserGridView.GetRow(UserGridView.FocusedRowIndex);
                return GetUserFromFullName(display.FullName, display.HashCode);
            }
        }

        private User GetUserFromFullName(string fullName, int hashCode)
        {
            // Matching needs both the full name and the hash code, so two users with the same full
            // name stay apart. The result is null when no tuple matches, for example a user
            // filtered out by organization.
            return ProfileTuples.Select(t => t.Item1.User).FirstOrDefault(u => u.FullName == fullName && u.GetHashCode() == hashCode);
        }

        private void PopulateUserGridView()
        {
            ProfileTuples = Profile.AllUserProfiles.Where(p => p.IsVisible).Select(p => new Tuple<IProfile, Organization>(p, p.GetBestOrganization())).ToList();

            // Exclude the profiles of users in other organizations when the current user does not have permission to view profiles outside of their organization. 
            ProfileTuples = (SecurityService.CanPerform(GlobalPermissionAction.EditUsers, User.CurrentUser)
                                ? ProfileTuples
                                : ProfileTuples.Where(t => t.Item2?.Id == Organization.Current.Id)).ToList();

            // The grid gets an ordered parallel query, so row order follows ProfileTuples on
            // every bind.
            UserGridView.DataSource = ProfileTuples.AsParallel().AsOrdered().WithDegreeOfParallelism(_degreeOfParallelismSetting)
                                                   .Select(tuple => BuildProfileDisplayItem(tuple.Item1, tuple.Item2));
            // DataBind enumerates the parallel query, so BuildProfileDisplayItem runs on up to the
            // configured number of threads. AsOrdered keeps the rows in ProfileTuples order.
            UserGridView.DataBind();
        }

        private UsersDisplay BuildProfileDisplayItem(IProfile profile, Organization organization)
        {
            // A profile without an organization gets Organization.Null for the role listing and an
            // empty organization name. HashCode is taken from the same User objects that
            // GetUserFromFullName later compares against.
            return new UsersDisplay
            {
                FullName = profile.User.FullName,
                LicenseUserType = _licenseUserTypeProvider.GetUserType(profile, _licenseStore.GetLicense().EmailsExcludedFromUserCount.ToArray()).GetLocalized(),
                HashCode = profile.User.GetHashCode(), 
                Roles = PolicyHelper.Static.ListGlobalAndOrgRoles(profile.User, organization ?? Organization.Null),
                OrganizationName = organization?.LocalizedName ?? string.Empty
            };
        }

        protected void UserGridView_DeleteUser(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomButtonCallbackEventArgs e)
        {
            // Focusing the clicked row lets SelectedUser resolve it now. DeleteFocusedUser also
            // reads this row after the user confirms.
            UserGridView.FocusedRowIndex = e.VisibleIndex;
            var selectedUser = SelectedUser;
            // A user cannot delete their own profile, so this branch shows an OK-only message and
            // nothing is deleted.
            if (selectedUser == User.CurrentUser)
            {
                _messagePopup.Show(new SimpleMessageBoxDisplayArgs
                {
                    Title = SettingsText.MessageTitle_CannotDeleteProfile,
                    Message = SettingsText.MessageText_CannotDeleteProfile,
                    PredefinedOptions = SimpleMessageBoxOptions.Ok
                });
            }
            else
            {
                // Only a Yes answer leads ConfirmDeletePopup_OptionSelected to delete, so No
                // simply closes the box.
                _messagePopup.Show(new SimpleMessageBoxDisplayArgs
                {
                    Title = SettingsText.MessageTitle_ConfirmDelete,
                    Message = SettingsText.MessageText_ConfirmUserProfileDelete.FormatWith(selectedUser.Name),
                    PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No
                });
            }
        }

        protected void ConfirmDeletePopup_OptionSelected(object sender, ModalPopupClosedEventArgs e)
        {
            // Close events that are not from a SimpleMessageBox are ignored.
            if (!(e is SimpleMessageBoxClosedEventArgs messageBoxClosedEventArgs)) { return; }

            if (messageBoxClosedEventArgs.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                DeleteFocusedUser();
            }
        }

        protected void DeleteFocusedUser()
        {
            // The focused row chosen in UserGridView_DeleteUser decides which profile is deleted.
            // Repopulating removes it from ProfileTuples and from the grid before the update is
            // requested.
            SelectedUser.Profile.Delete();
            PopulateUserGridView();
            this.RequestUpdate();
        }

        protected void UserDetailGridView_DataSelect(object sender, EventArgs e)
        {
            var gridView = (DevExpress.Web.ASPxGridView.ASPxGridView)sender;
            // Reads the master row's FullName and HashCode fields, which are the UsersDisplay
            // property names, to find which user the detail grid belongs to.
            var fullName = (string)gridView.GetMasterRowFieldValues("FullName");
            var hashCode = (int)gridView.GetMasterRowFieldValues("HashCode");
            var selectedUser = GetUserFromFullName(fullName, hashCode);

            var userDetails = new List<UserDetailDisplay>();
            // If no user matches, the detail grid is bound to an empty list.
            if (selectedUser != null)
            {
                userDetails.AddRange(ResourceUserDetailDisplays(selectedUser));
            }

            gridView.DataSource = userDetails;
        }

        private static IEnumerable<UserDetailDisplay> ResourceUserDetailDisplays(User selectedUser)
        {
            // The search is scoped to the current organization's TypedId, or null when there is
            // none, and returns policy-root resources only. ToList materializes the results, and
            // the filters then run in memory. They keep the resources that are not in other users'
            // personal folders and whose policy maps the user. For example, FolderPath "A\B" with
            // name "R" gives "A\B\R".
            return SecureResourceService.Static.SearchAllResourceProperties(Organization.Current?.TypedId, selectedUser, new IsPolicyRootFilter(true))
                .ToList().Where(rp => rp.NotInOtherPersonalFolders(selectedUser)).Where(r => PolicyHelper.Static.IsUserMappedInPolicy(selectedUser, r.Policy.PersistedValue)).Select(r
                    => new UserDetailDisplay
                    {
                        ResourcePath = $@"{r.FolderPath}\{r.Name.Value}",
                        ResourceType = ResourceTypeManager.GetLocalizedResourceTypeName(r.ResourceType),
                        FolderPermissions = PolicyHelper.Static.ListFolderPermissions(selectedUser, r.Policy.PersistedValue)
                    });
        }

        protected override ExtractableScriptControlDescriptor GetSettingsControlScriptDescriptor()
        {
            ExtractableScriptControlDescriptor descriptor = base.GetSettingsControlScriptDescriptor();
            descriptor.AddProperty("GridViewId", UserGridView.ClientInstanceName);
            return descriptor;
        }

        /// <summary>
        /// Row shape for UserGridView. FullName and HashCode together serve as the key for finding
        /// the user again.
        /// </summary>
        protected class UsersDisplay
        {
            public string FullName { get; set; }
            public string LicenseUserType { get; set; }
            public string Roles { get; set; }
            public string OrganizationName { get; set; }
            public int HashCode { get; set; }
        }

        protected class UserDetailDisplay
        {
            public string ResourcePath { get; set; }
            public string ResourceType { get; set; }
            public string FolderPermissions { get; set; }
        }
    }
}
