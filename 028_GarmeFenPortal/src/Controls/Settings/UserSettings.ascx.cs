/*
 * A settings user control that edits profile options for one security principal within one
 * organization: homepage resource, personal-folder visibility, content and formatting cultures,
 * email address and a working-date override. All edits go to a cloned working profile held in
 * StatePocket. Change flags compare that clone's options with the persisted profile's options for
 * the same organization. SaveSettings writes the clone through ProfileService, and when the edited
 * profile is the current user's, it updates the running portal by sending client events,
 * registering a culture script or redirecting. Switching principal or organization while the pane
 * has unsaved changes opens a Yes/No/Cancel popup, and the requested target is parked in
 * StatePocket until that popup closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI.WebControls;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Modules;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.Settings
{
    public partial class UserSettings : SettingsControl
    {
        /// <summary>
        /// Each popup is created, given a Closed handler and added to Controls in
        /// CreateChildControls; the handlers carry on the flow that the matching Show call started.
        /// </summary>
        private ModalPopupContainer _selectResourcePopup;
        private ModalPopupContainer _selectProfilePopup;
        private ModalPopupContainer _requiresRefreshPopup;
        private ModalPopupContainer _unsavedChangesForOrganizationChangePopup;
        private ModalPopupContainer _unsavedChangesForProfileChangePopup;

        /// <summary>
        /// Filled once by the injection delegate in the constructor.
        /// </summary>
        private Pelvazo.Web.Core.Api.IUrlResolver _urlResolver;
        private Pelvazo.Web.Core.IClientMessageSender _clientMessageSender;
        private SessionId _sessionId;
        private Pelvazo.Web.Core.Localization.IPreferredCulturePicker _culturePicker;
        private GarmeFen.Core.Security.ISecurityPrincipalProfileCache _securityPrincipalProfileCache;

        /// <summary>
        /// Keys into StatePocket. Setting SecurityPrincipal clears the SettingsProfileKey and
        /// SelectedOrganizationKey entries, so those two caches always belong to the principal
        /// currently being edited.
        /// </summary>
        private const string ProfileToChangeToKey = "SettingsProfileToChangeTo";
        private const string OrganizationToChangeToKey = "OrganizationToChangeTo";
        private const string SecurityPrincipalKey = "SettingsSecurityPrincipal";
        private const string SettingsProfileKey = "SettingsProfile";
        private const string SelectedOrganizationKey = "SelectedOrganization";

        public UserSettings()
            : base()
        {
            // FakeInjection.Construct.With resolves the six listed services and hands them to the
            // delegate. The cultures provider is not stored; it is used only to fill AllCultures.
            FakeInjection.Construct.With<
                Pelvazo.Web.Core.Api.IUrlResolver,
                GarmeFen.Core.Cultures.ICulturesProvider,
                Pelvazo.Web.Core.IClientMessageSender,
                Pelvazo.Web.Core.SessionId,
                Pelvazo.Web.Core.Localization.IPreferredCulturePicker,
                GarmeFen.Core.Security.ISecurityPrincipalProfileCache>(
                delegate (Pelvazo.Web.Core.Api.IUrlResolver urlResolver,
                    GarmeFen.Core.Cultures.ICulturesProvider culturesProvider,
                    Pelvazo.Web.Core.IClientMessageSender clientMessageSender,
                    Pelvazo.Web.Core.SessionId sessionId,
                    Pelvazo.Web.Core.Localization.IPreferredCulturePicker culturePicker,
                    GarmeFen.Core.Security.ISecurityPrincipalProfileCache securityPrincipalProfileCache)
                {
                    _urlResolver = urlResolver;
                    // Sorted once by culture Name, the order in which PopulateFormattingCultures
                    // lists them; content cultures are instead sorted by NativeName.
                    AllCultures = culturesProvider.AllCultures
                        .OrderBy(c => c.Name)
                        .ToArray();
                    _clientMessageSender = clientMessageSender;
                    _sessionId = sessionId;
                    _culturePicker = culturePicker;
                    _securityPrincipalProfileCache = securityPrincipalProfileCache;
                });
        }

        /// <summary>
        /// Target principal held while the unsaved-changes popup is open, read back in
        /// UnsavedChangesForProfileChangePopup_Closed.
        /// </summary>
        private SecurityPrincipal ProfileToChangeTo
        {
            get { return StatePocket[ProfileToChangeToKey] as SecurityPrincipal; }
            set { StatePocket[ProfileToChangeToKey] = value; }
        }

        /// <summary>
        /// Target organization held while its popup is open. OnPreRender also uses it to keep the
        /// dropdown on the requested organization, and the Closed handler clears it on every path.
        /// </summary>
        private Organization OrganizationToChangeTo
        {
            get { return StatePocket[OrganizationToChangeToKey] as Organization; }
            set { StatePocket[OrganizationToChangeToKey] = value; }
        }

        /// <summary>
        /// A null entry means "the current user", so the getter falls back to User.CurrentUser.
        /// Setting the current user, or null as SettingsClose does, stores null. Every set also
        /// drops the cloned profile and the selected organization, so the next read re-clones from
        /// the new principal and falls back to Organization.Current.
        /// </summary>
        private SecurityPrincipal SecurityPrincipal
        {
            get
            {
                if (StatePocket[SecurityPrincipalKey] != null)
                {
                    return StatePocket[SecurityPrincipalKey] as SecurityPrincipal;
                }

                return User.CurrentUser;
            }

            set
            {
                StatePocket[SecurityPrincipalKey] = value == User.CurrentUser ? null : value;
                StatePocket[SettingsProfileKey] = null;
                StatePocket[SelectedOrganizationKey] = null;
            }
        }

        /// <summary>
        /// Lazily deep-copies the persisted profile with Cloner.CloneLikeXml. Every handler edits
        /// this copy, and the persisted profile stays unchanged until SaveSettings.
        /// </summary>
        private Profile VisibleProfile
        {
            get
            {
                if (StatePocket[SettingsProfileKey] == null)
                {
                    StatePocket[SettingsProfileKey] = Cloner.CloneLikeXml(PersistedProfile);
                }

                return StatePocket[SettingsProfileKey] as Profile;
            }
        }

        /// <summary>
        /// Uses Equals, while the SecurityPrincipal setter compares with ==.
        /// </summary>
        private bool IsCurrentUserProfile
        {
            get { return SecurityPrincipal.Equals(User.CurrentUser); }
        }

        /// <summary>
        /// A plain auto-property, not stored in StatePocket. Only RequiresRefreshPopup_Closed sets
        /// it, just before it calls Save, and that lets AttemptSave skip the refresh prompt.
        /// </summary>
        private bool RefreshConfirmed { get; set; }

        /// <summary>
        /// Measured against Organization.Current, the organization the portal is running in, not
        /// against the last saved choice.
        /// </summary>
        private bool OrganizationChanged
        {
            get { return SelectedOrganization.Id != Organization.Current.Id; }
        }

        /// <summary>
        /// Defaults lazily to Organization.Current and is reset by the SecurityPrincipal setter.
        /// </summary>
        private Organization SelectedOrganization
        {
            get
            {
                if (StatePocket[SelectedOrganizationKey] == null)
                {
                    StatePocket[SelectedOrganizationKey] = Organization.Current;
                }

                return StatePocket[SelectedOrganizationKey] as Organization;
            }

            set { StatePocket[SelectedOrganizationKey] = value; }
        }

        /// <summary>
        /// Three cases. If only one side has a value, the flag is true (visible set, saved null
        /// gives true). If both are null, it is false. If both are set, the dates themselves are
        /// compared.
        /// </summary>
        private bool WorkingDateChanged
        {
            get
            {
                DateTime? currentVisible = VisibleOptions.CurrentDateOverride;
                DateTime? currentSaved = SavedOptions.CurrentDateOverride;

                if (currentVisible.HasValue != currentSaved.HasValue)
                {
                    return true;
                }
                else if (currentVisible.HasValue == false)
                {
                    return false;
                }

                return currentVisible.Value != currentSaved.Value;
            }
        }

        private bool ViewPersonalFoldersChanged
        {
            get { return VisibleOptions.ViewPersonalFolders != SavedOptions.ViewPersonalFolders; }
        }

        /// <summary>
        /// A null culture stands for the browser default. Visible set with saved null falls to
        /// Equals(null), which returns false, so the result is true. Visible null with saved set
        /// returns true directly.
        /// </summary>
        private bool LanguageChanged
        {
            get
            {
                CultureInfo visibleCulture = VisibleOptions.Culture;
                CultureInfo savedCulture = SavedOptions.Culture;

                if (visibleCulture == null && savedCulture == null)
                {
                    return false;
                }
                else if (visibleCulture == null)
                {
                    return true;
                }

                return visibleCulture.Equals(savedCulture) == false;
            }
        }

        private bool FormattingChanged
        {
            get
            {
                // if we changed the language setting, we want to save formatting info that we know the page will use
                if (LanguageChanged)
                {
                    return true;
                }

                CultureInfo visibleFormattingCulture = VisibleOptions.FormattingCulture;
                CultureInfo savedFormattingCulture = SavedOptions.FormattingCulture;

                // Same null handling as LanguageChanged, applied to the formatting culture.
                if (visibleFormattingCulture == null && savedFormattingCulture == null)
                {
                    return false;
                }
                else if (visibleFormattingCulture == null)
                {
                    return true;
                }

                return visibleFormattingCulture.Equals(savedFormattingCulture) == false;
            }
        }

        /// <summary>
        /// Only the current user's own profile is gated. A language or organization change makes
        /// the page redirect after saving, so the user must first confirm in the refresh popup, and
        /// false is returned until then. Editing another principal's profile saves straight away.
        /// </summary>
        public override bool AttemptSave()
        {
            if (IsCurrentUserProfile && RefreshConfirmed == false)
            {
                if (LanguageChanged || OrganizationChanged)
                {
                    ShowRequiresRefreshPopup();
                    return false;
                }
            }

            SaveSettings();
            return true;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // UserSettings_Close resets the edited principal to the current user.
            this.Close += new EventHandler(UserSettings_Close);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // The popup IDs differ from one another. The refresh-confirmation popup uses the ID
            // "UnsavedChanges", while the two change prompts use the longer IDs.
            _selectResourcePopup = new ModalPopupContainer()
            {
                ControlPath = "~/Controls/UserControls/ModalPopups/SelectResourcePopup.ascx",
                ID = "SelectFolderPopup"
            };
            _selectResourcePopup.Closed += new EventHandler<ModalPopupClosedEventArgs>(SelectResourcePopup_Closed);
            Controls.Add(_selectResourcePopup);

            _selectProfilePopup = new ModalPopupContainer()
            {
                ControlPath = "~/Controls/UserControls/ModalPopups/SelectSecurityPrincipalPopup.ascx",
                ID = "SelectProfilePopup",
                Width = 400
            };
            _selectProfilePopup.Closed += new EventHandler<ModalPopupClosedEventArgs>(SelectProfilePopup_Closed);
            Controls.Add(_selectProfilePopup);

            _requiresRefreshPopup = new ModalPopupContainer()
            {
                ControlType = typeof(SimpleMessageBox),
                ID = "UnsavedChanges"
            };
            _requiresRefreshPopup.Closed += new EventHandler<ModalPopupClosedEventArgs>(RequiresRefreshPopup_Closed);
            Controls.Add(_requiresRefreshPopup);

            _unsavedChangesForProfileChangePopup = new ModalPopupContainer()
            {
                ControlType = typeof(SimpleMessageBox),
                ID = "UnsavedChangesAfterProfileChange"
            };
            _unsavedChangesForProfileChangePopup.Closed += new EventHandler<ModalPopupClosedEventArgs>(UnsavedChangesForProfileChangePopup_Closed);
            Controls.Add(_unsavedChangesForProfileChangePopup);

            _unsavedChangesForOrganizationChangePopup = new ModalPopupContainer()
            {
                ControlType = typeof(SimpleMessageBox),
                ID = "UnsavedChangesAfterOrganizationChange"
            };
            _unsavedChangesForOrganizationChangePopup.Closed += new EventHandler<ModalPopupClosedEventArgs>(UnsavedChangesForOrganizationChangePopup_Closed);
            Controls.Add(_unsavedChangesForOrganizationChangePopup);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Everything below is rebound from VisibleOptions on each render, so the form reflects
            // the working copy after Reset, an organization switch or a principal switch.
            SelectedProfileLabel.Text = VisibleProfile.SecurityPrincipal.Name;
            // Guid.Empty means no homepage is set, and the label is then left empty.
            var homepageResource = VisibleOptions.ResourceHomepage.Id != Guid.Empty ?
                InsecureResourceService.Static.GetResourceProperties(VisibleOptions.ResourceHomepage.Id)
                : null;

            SelectedHomepageLabel.Text = homepageResource != null ? homepageResource.FolderPath + "\\" + homepageResource.Name.Value : string.Empty;

            CurrentDateOverride.DisplayFormatString = CurrentCultures.Formatting.DateTimeFormat.ShortDatePattern;
            CurrentDateOverride.EditFormatString = CurrentCultures.Formatting.DateTimeFormat.ShortDatePattern;
            // With no override, GetValueOrDefault yields DateTime.MinValue, which
            // CurrentDateOverride_DateChanged maps back to null.
            CurrentDateOverride.Date = VisibleOptions.CurrentDateOverride.GetValueOrDefault();

            OrganizationFieldSet.Visible = false;

            // Organizations are those of the edited profile's user. When someone else's profile is
            // edited, organizations the current user cannot access are removed, and the dropdown
            // appears only if more than one remains.
            List<Organization> organizations = Organization.GetOrganizations(VisibleProfile.User).ToList();
            if (VisibleProfile.SecurityPrincipal != User.CurrentUser)
            {
                organizations.RemoveAll(org => SecurityService.CanPerform(org, OrganizationPermissionAction.AccessGarmeFen, User.CurrentUser) == false);
            }        

            if (organizations.CountExceeds(1))
            {
                OrganizationFieldSet.Visible = true;
                OrganizationDropDownList.DataSource = organizations.OrderBy(o => o.Name.Value);
                OrganizationDropDownList.DataBind();
                // A pending OrganizationToChangeTo wins, so the dropdown keeps the requested
                // organization while its popup is open. After the popup closes it is null, and the
                // dropdown falls back to SelectedOrganization.
                OrganizationDropDownList.SelectedValue = (OrganizationToChangeTo?.Id ?? SelectedOrganization.Id).ToString();
            }

            // A null stored address means the principal's own Email is shown;
            // EmailAddressTextBox_TextChanged stores null when that same address is entered.
            EmailAddressTextBox.Text = VisibleOptions.EmailAddress ?? SecurityPrincipal.Email;

            PopulateViewPersonalFoldersOptions();
            PopulateCultureOptions();

            // The profile fieldset depends on the current user's access, and the personal-folders
            // row on the edited principal's access, both in Organization.Current.
            ProfileFieldSet.Visible = SecurityService.CanPerform(Organization.Current, OrganizationPermissionAction.AccessGarmeFen, User.CurrentUser);
            ViewPersonalFoldersRow.Visible = SecurityService.CanPerform(Organization.Current, OrganizationPermissionAction.AccessGarmeFen, SecurityPrincipal);
        }

        /// <summary>
        /// Options are per organization, and both this and SavedOptions are keyed by
        /// SelectedOrganization, so the change flags compare like with like. Each access calls
        /// GetOptions again.
        /// </summary>
        private IProfileOptions VisibleOptions
        {
            get { return VisibleProfile.GetOptions(new OrganizationId(SelectedOrganization.Id)); }
        }

        private IProfileOptions SavedOptions
        {
            get { return PersistedProfile.GetOptions(new OrganizationId(SelectedOrganization.Id)); }
        }

        /// <summary>
        /// Read fresh from the edited principal on each access; VisibleProfile clones it only when
        /// no clone is cached.
        /// </summary>
        private Profile PersistedProfile
        {
            get
            {
                return SecurityPrincipal.Profile;
            }
        }

        protected void UserSettings_Close(object sender, EventArgs e)
        {
            SettingsClose();
        }

        protected void Reset_Click(object sender, EventArgs e)
        {
            // Clears only the cloned profile; the stored options stay until a save.
            VisibleProfile.ClearOptions();
            MarkUnsavedChanges();

            this.RequestUpdate();
        }

        protected void RequiresRefreshPopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            SimpleMessageBoxClosedEventArgs args = e as SimpleMessageBoxClosedEventArgs;

            // Only a Yes answer saves, with RefreshConfirmed set first so AttemptSave passes its
            // check. Any other answer keeps the settings open by turning off CloseSettingsOnSave.
            if (args != null && args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                RefreshConfirmed = true;
                Save();
            }
            else
            {
                CloseSettingsOnSave = false;
            }
        }

        protected void UnsavedChangesForProfileChangePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            SimpleMessageBoxClosedEventArgs args = e as SimpleMessageBoxClosedEventArgs;

            if (args == null)
            {
                return;
            }

            // Yes saves the current edits before switching. The order matters because setting
            // SecurityPrincipal drops the clone. If SaveSettings redirects, which it does for the
            // current user's own profile when the language or organization changed, the response
            // ends before the switch. No switches and then marks the pane saved, because the new
            // clone is fresh. Cancel does nothing, and ProfileToChangeTo is overwritten the next
            // time the popup opens.
            if (args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                SaveSettings();
                ChangeProfileBeingEdited(ProfileToChangeTo);
            }
            else if (args.PredefinedAction == SimpleMessageBoxOptions.No)
            {
                ChangeProfileBeingEdited(ProfileToChangeTo);
                MarkAsSaved();
            }
        }

        protected void UnsavedChangesForOrganizationChangePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            SimpleMessageBoxClosedEventArgs args = e as SimpleMessageBoxClosedEventArgs;

            if (args == null) return;

            // Yes saves and then switches; No switches without saving. Cancel requests a dropdown
            // update, and because OrganizationToChangeTo is cleared below, OnPreRender selects
            // SelectedOrganization again.
            if (args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                SaveSettings();
                ChangeOrganizationBeingEdited(OrganizationToChangeTo);
            }
            else if (args.PredefinedAction == SimpleMessageBoxOptions.No)
            {
                ChangeOrganizationBeingEdited(OrganizationToChangeTo);
            }
            else
            {
                OrganizationDropDownList.RequestUpdate();
            }

            OrganizationToChangeTo = null;
        }

        protected void OrganizationDropDownList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The dropdown value is the organization Guid written by OnPreRender.
            Organization selectedOrganization = Organization.GetOrganization(new OrganizationId(new Guid(OrganizationDropDownList.SelectedValue)));

            if (SelectedOrganization == selectedOrganization)
            {
                return;
            }

            // Prompts only when the pane reports unsaved changes; otherwise the switch happens at
            // once.
            if (BaseControl.PaneController.ActiveHasChanged)
            {
                ShowUnsavedChangesForOrganizationChangePopup(selectedOrganization);
            }
            else
            {
                ChangeOrganizationBeingEdited(selectedOrganization);
            }
        }

        protected void ViewPersonalFoldersDropDownList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item values are bool.TrueString and bool.FalseString, which bool.Parse accepts.
            VisibleOptions.ViewPersonalFolders = bool.Parse(ViewPersonalFoldersDropDownList.SelectedValue);
            MarkUnsavedChanges();
        }

        protected void ContentCulture_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The empty value is the leading "browser" item and means no culture. Other values are
            // LCIDs, for example "1033" becomes 1033 and then CultureInfo 1033.
            if (ContentCulture.SelectedValue.IsNullOrEmpty())
            {
                VisibleOptions.Culture = null;
            }
            else
            {
                VisibleOptions.Culture = CultureInfo.GetCultureInfo(ContentCulture.SelectedValue.ToInt());
            }

            MarkUnsavedChanges();
        }

        protected void FormattingCulture_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormattingCulture.SelectedValue.IsNullOrEmpty())
            {
                VisibleOptions.FormattingCulture = null;
            }
            else
            {
                VisibleOptions.FormattingCulture = CultureInfo.GetCultureInfo(FormattingCulture.SelectedValue.ToInt());
            }

            MarkUnsavedChanges();
        }

        protected void EmailAddressTextBox_TextChanged(object sender, EventArgs e)
        {
            // The validator is run by hand, and its visibility is toggled here to show or hide the
            // message. RequestUpdate runs on both paths so the message state reaches the client.
            EmailAddressTextBoxValidator.Validate();
            if (EmailAddressTextBoxValidator.IsValid)
            {
                string address = EmailAddressTextBox.Text.Trim();

                // if they provided the same email that we acquired from the NT account return null
                if (address == SecurityPrincipal.Email)
                {
                    address = null;
                }

                VisibleOptions.EmailAddress = address;

                EmailAddressTextBoxValidator.Visible = false;
                MarkUnsavedChanges();
            }
            else
            {
                EmailAddressTextBoxValidator.Visible = true;
            }

            this.RequestUpdate();
        }

        protected void CurrentDateOverride_DateChanged(object sender, EventArgs e)
        {
            // A cleared date editor reports DateTime.MinValue, which is stored as "no override".
            if (CurrentDateOverride.Date == DateTime.MinValue)
            {
                VisibleOptions.CurrentDateOverride = null;
            }
            else
            {
                VisibleOptions.CurrentDateOverride = CurrentDateOverride.Date;
            }

            MarkUnsavedChanges();
        }

        protected void SetProfile_Click(object sender, EventArgs e)
        {
            // Restricted to user members; the choice comes back in SelectProfilePopup_Closed.
            _selectProfilePopup.Show(new SelectMemberDisplayArgs()
            {
                Title = SettingsText.Title_SelectUsers,
                MemberType = UserControls.UserGroupSelector.MemberType.Users
            });
        }

        protected void SelectProfilePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            SelectMemberClosedEventArgs args = e as SelectMemberClosedEventArgs;

            if (args == null)
            {
                return;
            }

            if (args.Action == "MemberSelected")
            {
                // The member must be mapped in the current organization's root policy or in the
                // global policy, otherwise a not-a-member message is shown. Picking the principal
                // already being edited changes nothing.
                if (PolicyHelper.Static.IsUserMappedInPolicy(args.Member, Organization.Current.RootPolicy.PersistedValue) ||
                    PolicyHelper.Static.IsUserMappedInPolicy(args.Member, PolicyHelper.Static.GlobalPolicy))
                {
                    if (SecurityPrincipal != args.Member)
                    {
                        if (BaseControl.PaneController.ActiveHasChanged)
                        {
                            ShowUnsavedChangesForProfileChangePopup(args.Member);
                        }
                        else
                        {
                            ChangeProfileBeingEdited(args.Member);
                        }
                    }
                }
                else
                {
                    EventManager.Current.ShowSimpleMessageBox(this, SettingsText.Title_NotOrgMember, SettingsText.Message_NotOrgMember.FormatWith(args.Member.FullName));
                }
            }
        }

        protected void SetHomepageButton_Click(object sender, EventArgs e)
        {
            var args = new SelectResourceDisplayArgs()
            {
                Title = SettingsText.Label_SetHomepage,
                SelectedResource = VisibleOptions.ResourceHomepage.Id
            };

            // The picker is limited to resource types that have a registered view.
            args.ResourceTypes.AddRange(ResourceViewIndex.Static.Values.Select((view) => view.ResourceType));

            _selectResourcePopup.Show(args);
        }

        protected void SelectResourcePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            var args = e as SelectResourceClosedEventArgs;

            if (args == null)
            {
                return;
            }

            // Ignores an empty selection and re-selecting the current homepage, so neither marks
            // the pane as changed.
            if (args.Action == "ResourceSelected" && args.SelectedResource != Guid.Empty && args.SelectedResource != VisibleOptions.ResourceHomepage.Id)
            {
                VisibleOptions.ResourceHomepage = new ResourceReference<Resource>(args.SelectedResource);
                this.RequestUpdate();
                MarkUnsavedChanges();
            }
        }

        protected void ClearHomepageButton_Click(object sender, EventArgs e)
        {
            // Unlike Reset_Click this does not call RequestUpdate.
            VisibleOptions.ClearHomepage();
            MarkUnsavedChanges();
        }

        private void SettingsClose()
        {
            SecurityPrincipal = null;
        }

        private void SaveSettings()
        {
            // Flags are read before saving, so they describe the difference from the profile as it
            // stood before this save. The formatting flag is passed on as formattingChanged.
            bool languageChanged = LanguageChanged;
            bool contentCultureChanged = FormattingChanged;
            bool organizationChanged = OrganizationChanged;
            bool viewPersonalFoldersChanged = ViewPersonalFoldersChanged;
            bool workingDateChanged = WorkingDateChanged;

            // A personal folder is ensured in the selected organization when it differs from
            // Organization.Current.
            if (organizationChanged)
            {
                VisibleProfile.EnsurePersonalFolder(SelectedOrganization);
            }

            ProfileService.Static.Save(VisibleProfile, SelectedOrganization.Id);
            MarkAsSaved();

            // Only the current user's own profile affects the running portal.
            if (IsCurrentUserProfile)
            {
                UpdatePortalForCurrentUser(languageChanged, organizationChanged, viewPersonalFoldersChanged, workingDateChanged, contentCultureChanged);
            }
        }

        /// <summary>
        /// The redirect comes last because Response.Redirect with endResponse true ends the
        /// request, and any step after it would not run. It targets the "Design" route with the
        /// selected organization's localized name.
        /// </summary>
        private void UpdatePortalForCurrentUser(bool languageChanged, bool organizationChanged, bool viewPersonalFoldersChanged, bool workingDateChanged, bool formattingChanged)
        {
            if (viewPersonalFoldersChanged)
            {
                _clientMessageSender.SendEventToSessionGroup(_sessionId, new ShowPersonalFoldersChanged());
            }

            if (workingDateChanged)
            {
                EventManager.Current.InvokeWorkingDateChanged(this, new EventArgs());
            }

            if (formattingChanged)
            {
                ChangeClientSideFormattingInfo();
            }

            if (languageChanged || organizationChanged)
            {
                Response.Redirect(_urlResolver.RouteUrl("Design", new Dictionary<string, object>() { 
                    { "organization", SelectedOrganization.LocalizedName }
                }), true);
            }
        }

        private void ChangeClientSideFormattingInfo()
        {
            // Builds the preferred cultures from the clone's options for the selected
            // organization, serializes them to JSON and registers a setupCultureInfo call so the
            // client picks up the new formatting.
            CultureSet cultures = _culturePicker.PreferredCultures(VisibleProfile.GetOptions(SelectedOrganization.TypedId));
            var clientCultureInfo = CultureInfoClientObjectBuilder.ClientCultureInfo(cultures);
            BasePage.GetCurrent(Page).RegisterScriptBlock("setupCultureInfo(" + clientCultureInfo.PelvazoToCleanJson() + ");");
        }

        private void PopulateViewPersonalFoldersOptions()
        {
            // Items are rebuilt on each render. The selection uses invariant ToString, which gives
            // "True" or "False" and matches the item values.
            ViewPersonalFoldersDropDownList.Items.Clear();
            ViewPersonalFoldersDropDownList.Items.Add(new ListItem(SettingsText.True, bool.TrueString));
            ViewPersonalFoldersDropDownList.Items.Add(new ListItem(SettingsText.False, bool.FalseString));

            ViewPersonalFoldersDropDownList.SelectedValue = VisibleOptions.ViewPersonalFolders.ToString(CultureInfo.InvariantCulture);
        }

        private void PopulateCultureOptions()
        {
            PopulateContentCultures();
            PopulateFormattingCultures();
        }

        private void PopulateContentCultures()
        {
            // The empty-valued "browser" item comes first and stands for a null culture; the other
            // values are invariant LCID strings.
            ListItem option = new ListItem(SettingsText.Label_Browser, string.Empty);
            option.Attributes.Add("title", SettingsText.Tooltip_BrowserLocalizationLanguage);
            ContentCulture.Items.Clear();
            ContentCulture.Items.Add(option);
            var cultures = ApplicationCultures.SupportedContentCultureInfos.OrderBy(c => c.NativeName);

            foreach (CultureInfo culture in cultures)
            {
                string cultureText = culture.NativeName + " [" + culture.Name + "]";
                string cultureValue = culture.LCID.ToString(CultureInfo.InvariantCulture);
                ContentCulture.Items.Add(new ListItem(cultureText, cultureValue));
            }

            if (VisibleOptions.Culture != null)
            {
                ContentCulture.SelectedValue = VisibleOptions.Culture.LCID.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                ContentCulture.SelectedValue = string.Empty;
            }
        }

        private CultureInfo[] AllCultures { get; set; }

        private void PopulateFormattingCultures()
        {
            // Same layout as the content list, but built from AllCultures in Name order rather
            // than from the supported content cultures.
            ListItem option = new ListItem(SettingsText.Label_Browser, string.Empty);
            option.Attributes.Add("title", SettingsText.Tooltip_BrowserFormatLocale);
            FormattingCulture.Items.Clear();
            FormattingCulture.Items.Add(option);

            List<ListItem> cultures = new List<ListItem>();

            foreach (CultureInfo culture in AllCultures)
            {

                string cultureText = culture.NativeName + " [" + culture.Name + "]";
                string cultureValue = culture.LCID.ToString(CultureInfo.InvariantCulture);

                cultures.Add(new ListItem(cultureText, cultureValue));
            }

            FormattingCulture.Items.AddRange(cultures.ToArray());

            FormattingCulture.SelectedValue = VisibleOptions.FormattingCulture == null
                ? string.Empty
                : VisibleOptions.FormattingCulture.LCID.ToString(CultureInfo.InvariantCulture);
        }

        private void ShowRequiresRefreshPopup()
        {
            // Supplies custom Options instead of PredefinedOptions. The Yes action carries a
            // client script that sets window.ignoreNextBeforeUnloadPrompt, and only Yes and Cancel
            // are offered.
            _requiresRefreshPopup.Show(new SimpleMessageBoxDisplayArgs()
            {
                Title = ControlText.Title_UnsavedChanges,
                Message = SettingsText.Message_SaveRequiresBrowserRefresh,
                Options = new Dictionary<string, CommandAction>()
                {
                    { SimpleMessageBoxOptions.Yes.ToString(), new CommandAction(ControlText.Label_Yes, "window.ignoreNextBeforeUnloadPrompt = true;") },
                    { SimpleMessageBoxOptions.Cancel.ToString(), new CommandAction(ControlText.Label_Cancel) }
                }
            });
        }

        private void ShowUnsavedChangesForProfileChangePopup(SecurityPrincipal targetProfile)
        {
            // The target is parked first, because the Closed handler reads it on a later request.
            // The message names the principal whose edits would be lost.
            ProfileToChangeTo = targetProfile;
            _unsavedChangesForProfileChangePopup.Show(new SimpleMessageBoxDisplayArgs()
            {
                Title = ControlText.Title_UnsavedChanges,
                Message = SettingsText.Message_SaveChangesToProfile.FormatWith(SecurityPrincipal.FullName),
                PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No | SimpleMessageBoxOptions.Cancel
            });
        }

        private void ShowUnsavedChangesForOrganizationChangePopup(Organization organization)
        {
            // Parked for the Closed handler, which clears it. The message names the edited
            // principal and the organization being left.
            OrganizationToChangeTo = organization;
            _unsavedChangesForOrganizationChangePopup.Show(new SimpleMessageBoxDisplayArgs()
            {
                Title = ControlText.Title_UnsavedChanges,
                Message = SettingsText.Message_SaveChangesToProfileForOrganization.FormatWith(SecurityPrincipal.FullName, SelectedOrganization.LocalizedName),
                PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No | SimpleMessageBoxOptions.Cancel
            });
        }

        private void ChangeOrganizationBeingEdited(Organization selectedOrganization)
        {
            // Only the selected organization changes; the clone is kept, and VisibleOptions now
            // reads that organization's options. The pane is marked unsaved even when no option
            // was edited.
            SelectedOrganization = selectedOrganization;

            ProfileOptionsUpdatePanel.RequestUpdate();
            MarkUnsavedChanges();
            this.RequestUpdate();
        }

        private void ChangeProfileBeingEdited(SecurityPrincipal securityProfile)
        {
            // The setter resets the clone and the selected organization. A principal with no
            // profile gets one from the cache, so PersistedProfile has something to clone on the
            // next read.
            SecurityPrincipal = securityProfile;

            if (!SecurityPrincipal.HasProfile)
            {
                _securityPrincipalProfileCache.GetOrCreateProfile(SecurityPrincipal);
            }

            this.RequestUpdate();
        }
    }
}
