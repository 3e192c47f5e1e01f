/*
 * Edits a publication rule in a Web Forms user control. The control covers the sender, the
 * recipients, the Slack channel, the subject, the message, attachments, triggering events and the
 * destination, plus two query placeholders: per-connection filters and recipient slicers. It can
 * also send the rule at once or as a test to the current user. The constructor fills the service
 * fields; OnInitSafe rebuilds the view from ResourceInstance on every request; OnLoadSafe carries
 * recipients through a hidden JSON field; and OnPreRenderWhenRenderingSafe decides placeholder
 * enablement and binds the placeholders. Ribbon actions and click handlers change ResourceInstance
 * and then mark it unsaved, mark the option provider dirty or request panel updates. Save and send
 * first compare the run-as user with the current user, and when the rule differs from its stored
 * copy they switch to the current user instead of going ahead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.RichTextEditor;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Portal.Helpers.Email;
using GarmeFen.Portal.Helpers.PublicationRules;
using GarmeFen.Portal.Models.Recipients;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation;
using GarmeFen.Resources;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Themes;
using IThemeManagerFactory = GarmeFen.Resources.Themes.IThemeManagerFactory;
using TextBox = System.Web.UI.WebControls.TextBox;
using Folder = GarmeFen.Core.Resources.Folder;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Helpers;
using Pelvazo.JsonSerialization;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;

// ReSharper disable StringLiteralTypo

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules
{
    /// <summary>
    /// Page control for one PublicationRule; it is the drop target for the attachments and events
    /// lists and owns the filter and recipient-slicer placeholders.
    /// </summary>
    public class PublicationRuleView : InteractiveResourceControl<PublicationRule>, IDropTarget, IExpressionTemplateEditor, IHasPlaceholders, IMultipleConnectionView, IRefreshableView
    {
        /// <summary>
        /// Built only in CreateChildControls when the resource explorer picker mode is off; in the
        /// other mode a folder id arrives through CustomFolderId and SelectCustomFolderButton,
        /// whose client ids go into the script descriptor.
        /// </summary>
        private ModalPopupContainer _selectCustomFolder;
        /// <summary>
        /// Fixed ids assigned to the two QueryPlaceholder controls in OnInitSafe; the filter and
        /// slicer ids must stay distinct so each placeholder is told apart.
        /// </summary>
        private static readonly Guid FiltersPlaceholderGuid = new Guid("{C4B59B55-D629-4C68-9336-604106C58FE2}");
        private static readonly Guid RecipientSlicersPlaceholderGuid = new Guid("{C4B59B55-D629-4C68-9336-604106C58FE3}");
        /// <summary>
        /// Both helpers are replaced on every InitializePlaceholderHelper call; what they hold
        /// between requests lives in the state pockets below, not in these fields.
        /// </summary>
        protected PublicationRuleRecipientSlicerPlaceholderHelper RecipientSlicerPlaceholderHelper;
        protected PublicationRuleFilterPlaceholderHelper FilterPlaceholderHelper;
        private IResourceAttachmentDispatcher _attachmentDispatcher;
        private IRichTextEvaluatorFactory _evaluatorFactory;
        private IUserProvider _userProvider;
        private IInsecureResourceService _insecureResourceService;
        protected QueryParameterContainer filterPane;
        private IOrganizationScopedProfile _profile;
        private IThemeManagerFactory _themeManagerFactory;
        protected TemplateInstanceStack TemplateInstanceStack;
        protected HiddenField CustomFolderId;
        protected Button SelectCustomFolderButton;
        protected HtmlGenericControl PlaceholderWrapper;
        protected PelvazoUpdatePanel ConnectionsPanel;
        protected HtmlGenericControl cubeSelection;
        protected Label Label1;
        protected DropDownList cubeDropDownList;
        protected QueryPlaceholder filtersPlaceholder;
        protected DesignPlaceholderBin DesignPlaceholderBin;
        private PublicationRuleFromAddress _publicationRuleFromAddress;
        protected QueryPlaceholder recipientSlicersPlaceholder;
        protected HtmlGenericControl PublicationViewArea;
        protected PelvazoUpdatePanel MainPanel;
        protected Button SendNowButton;
        protected Label FromLabel;
        protected DropDownList From;
        protected HtmlTableRow RecipientsContainer;
        protected HtmlInputHidden RecipientsHiddenField;
        protected HtmlTableRow ChannelContainer;
        protected Label ChannelLabel;
        protected TextBox SlackChannel;
        protected Label SubjectLabel;
        protected TextBox txtSubject;
        protected Label AttachmentsLabel;
        protected PelvazoUpdatePanel AttachmentsPanel;
        protected HtmlGenericControl divAttachments;
        protected HtmlGenericControl RunAsUser;
        protected PelvazoUpdatePanel MessagePanel;
        protected HtmlGenericControl MessageBlockPanel;
        protected UserControls.RichTextEditor.RichTextEditor RTOMessage;
        protected PelvazoUpdatePanel EventsPanel;
        protected HtmlGenericControl divEvents;

        public static IEnumerable<string> StyleSheets => Array.Empty<string>();

        public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

        /// <summary>
        /// Filled by ExposeFaultyQueryPart when the query design panel is in use and sent to the
        /// client as InitialQueryActions, so the client can show the faulty query part after load.
        /// </summary>
        private readonly ActionCollection _initialQueryActions = new ActionCollection();

        /// <summary>
        /// Construct.With hands the delegate the services named by its parameter types, and the
        /// delegate stores them in the private fields used throughout the control.
        /// </summary>
        public PublicationRuleView()
        {
            GarmeFen.Portal.Modules.FakeInjection.Construct.With((IResourceAttachmentDispatcher attachmentDispatcher, IRichTextEvaluatorFactory evaluatorFactory, IUserProvider userProvider, IInsecureResourceService insecureResourceService, IOrganizationScopedProfile profile, IThemeManagerFactory themeManagerFactory, PublicationRuleFromAddress publicationRuleFromAddress) =>
            {
                _attachmentDispatcher = attachmentDispatcher;
                _evaluatorFactory = evaluatorFactory;
                _userProvider = userProvider;
                _insecureResourceService = insecureResourceService;
                _profile = profile;
                _themeManagerFactory = themeManagerFactory;
                _publicationRuleFromAddress = publicationRuleFromAddress;
            });
        }

        /// <summary>
        /// Looks up the option provider by this control's state pocket key, so every postback
        /// reaches the same provider for as long as the key stays the same.
        /// </summary>
        private PublicationRuleViewOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<PublicationRuleViewOptionProvider>(StatePocket.StatePocketKey);

        protected override Pelvazo.UI.OptionItems.IOptionProvider OptionProvider => MyOptionProvider;

        public override Type DefaultRibbonTab => typeof(Data);

        /// <summary>
        /// Selected cube connection, held in the view state so it survives postbacks; filters are
        /// edited per connection, so changing it swaps the filter set shown.
        /// </summary>
        public ICubeConnectionInfo CurrentConnection
        {
            get => PublicationRuleViewState.CurrentConnection;
            set
            {
                // Returning on an equal value stops repeated navigation pane events and helper
                // rebuilds when PopulateCubeDropDown assigns the connection that is already
                // current.
                if (CurrentConnection == value) return;
                PublicationRuleViewState.SetCurrentConnection(value);
                EventManager.Current.InvokeNavigationPaneViewChanged(this, CreateNavigationPaneConfig());
                // Design placeholders are shown only while some connection is selected.
                ControlElementStates.DesignPlaceholdersVisible = (value != null);
                cubeDropDownList.SelectedValue = value.ConnectionDropDownValue();

                // On the first load OnInitSafe calls InitializePlaceholderHelper itself after
                // PopulateCubeDropDown, so the helpers are built once with the final connection;
                // on postbacks they are rebuilt here for the new connection.
                if (!FirstTimeLoaded)
                {
                    InitializePlaceholderHelper();
                    this.RequestUpdate();
                }
            }
        }

        /// <summary>
        /// GetOrCreate returns the pocket already stored under the view-state key, so filter edits
        /// persist across postbacks.
        /// </summary>
        private IStatePocket FiltersStatePocket => StaticStatePocketProvider.GetOrCreate(PublicationRuleViewState.FiltersStatePocketKey);

        private IStatePocket RecipientSlicersStatePocket => StaticStatePocketProvider.GetOrCreate(PublicationRuleViewState.RecipientSlicesStatePocketKey);

        /// <summary>
        /// Short-circuit order keeps a null slicing connection away from Contains and CanQuery; all
        /// three must hold for the user to work with slicers.
        /// </summary>
        private bool UserHasAccessToRecipientSlicesConnection => ResourceInstance.RecipientSlicingConnection != null && ResourceInstance.AccessibleConnections.Contains(ResourceInstance.RecipientSlicingConnection) && ResourceInstance.RecipientSlicingConnection.CanQuery();

        /// <summary>
        /// The order of steps matters: the connection must be chosen before the helpers are built,
        /// and the helpers must exist before Bind, the initial validation and the disable states
        /// read them.
        /// </summary>
        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            SimpleParameterController.SetupParameters(this, filterPane.SimpleParameterView);

            // The message evaluator writes into the message resource through the same state pocket
            // key as this control.
            RTOMessage.Evaluator = _evaluatorFactory.CreateForStatePocket(StatePocketKey, ResourceInstance.Message.ResourceForWrite, ResourceInstance);
            RTOMessage.ThemeManager = _themeManagerFactory.Create(ResourceInstance);

            if (FirstTimeLoaded)
            {
                // On the first load the editor is filled from the stored message content; on later
                // requests it keeps its own posted state.
                RTOMessage.UpdateViewFromContent(null);
                // Placeholders open straight away when any connection has filter sets or the rule
                // is a member publication; for example, a rule with one filter set on one
                // connection opens with them shown.
                ControlElementStates.DesignPlaceholdersVisible = ResourceInstance.Filters.FilterSets.Any(filter => filter.Value.Sets.Any()) || ResourceInstance.IsMemberPublication;
            }

            // With the query design panel the placeholders live in that panel, so the inline
            // wrapper is hidden and the stack controller is told which mode is in use.
            PlaceholderWrapper.Visible = _profile.Options.IsUsingQueryDesignPanel() == false;
            TemplateInstanceStackController.UsingQueryDesignPanel = _profile.Options.IsUsingQueryDesignPanel();
            PopulateFromDisplay();
            PopulateRunAsDisplay();
            DisplayAttachments();
            DisplayEvents();

            // Web Forms does not keep event handlers between requests, so the handler is attached
            // again on each init.
            From.SelectedIndexChanged += From_SelectedIndexChanged;

            filtersPlaceholder.PlaceholderGuid = FiltersPlaceholderGuid;
            recipientSlicersPlaceholder.PlaceholderGuid = RecipientSlicersPlaceholderGuid;

            // This may set CurrentConnection, and the placeholder helpers built next take that
            // connection.
            PopulateCubeDropDown();
            InitializePlaceholderHelper();
            MyOptionProvider.Bind(this);
            // Runs only on the first load; it needs RecipientSlicerPlaceholderHelper, which
            // InitializePlaceholderHelper has just created.
            EnsureInitialValidation();

            // Both lists share one DropHandler, which tells them apart by client id.
            DragDropManager.RegisterDropTarget(divAttachments, this, false);
            DragDropManager.RegisterDropTarget(divEvents, this, false);

            SetDisableStates();
        }

        /// <summary>
        /// Recipients are edited on the client in RecipientsHiddenField: the first load writes the
        /// stored list into it, and each postback reads the edited list back into AllRecipients.
        /// </summary>
        protected override void OnLoadSafe(EventArgs e)
        {
            base.OnLoadSafe(e);

            if (FirstTimeLoaded)
            {
                ClientRecipients = ResourceInstance.AllRecipients.ToClientRecipients();
            }
            else
            {
                ResourceInstance.AllRecipients.Init(ClientRecipients.ToRecipients());
            }
        }

        private IEnumerable<ClientRecipient> ClientRecipients
        {
            // A null result from the JSON reader becomes an empty sequence, so callers never get
            // null.
            get => RecipientsHiddenField.Value.PelvazoFromClientJson<IEnumerable<ClientRecipient>>() ?? Enumerable.Empty<ClientRecipient>();
            set => RecipientsHiddenField.Value = value.PelvazoToClientJson();
        }


        /// <summary>
        /// Runs only on the first load. Slicers are checked against the slicing connection, the
        /// member list and filters are validated, and a rule that is not a member publication is
        /// switched to run as the current user.
        /// </summary>
        private void EnsureInitialValidation()
        {
            if (FirstTimeLoaded)
            {
                EnsureRecipientSlicers();
                ValidateRecipientSlicerAndFilters();
                if (ResourceInstance.IsMemberPublication == false && ResourceInstance.RunAsUser != _userProvider.User)
                {
                    ResourceInstance.RunAsUser = _userProvider.User;
                    PopulateRunAsDisplay();
                }
            }
        }

        /// <summary>
        /// The modal folder picker is added as a child control only in the old picker mode, and its
        /// Closed event feeds SelectCustomFolderClosed.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            if (!IsUsingNewPicker())
            {
                _selectCustomFolder = new ModalPopupContainer { ControlPath = "~/Controls/UserControls/ModalPopups/SelectResourcePopup.ascx", ID = "SelectCustomFolder" };
                _selectCustomFolder.Closed += SelectCustomFolderClosed;
                Controls.Add(_selectCustomFolder);
            }
        }

        protected bool IsUsingNewPicker()
        {
            return _profile.Options.IsUsingResourceExplorerPickerMode();
        }

        /// <summary>
        /// Sets placeholder enablement just before rendering, after all postback handlers have
        /// changed the connection or the slicers.
        /// </summary>
        protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
        {
            base.OnPreRenderWhenRenderingSafe(e);

            filtersPlaceholder.ClientEnabled = (CurrentConnection != null);
            // The slicer placeholder is usable only when the user can query the slicing connection
            // and that connection is the current one; for example, slicing on A while B is
            // selected leaves it disabled.
            recipientSlicersPlaceholder.ClientEnabled = UserHasAccessToRecipientSlicesConnection && ResourceInstance.RecipientSlicingConnection.EqualsConnection(CurrentConnection);
            RecipientSlicerPlaceholderHelper.Enabled = recipientSlicersPlaceholder.ClientEnabled;
            // The no-access tip wins over the wrong-connection tip; when neither case holds, no
            // tip is set here.
            if (ResourceInstance.RecipientSlicingConnection != null && !UserHasAccessToRecipientSlicesConnection)
            {
                recipientSlicersPlaceholder.DisabledPlaceholderTip = recipientSlicersPlaceholder.ToolTip = PublicationRuleText.Tooltip_NoAccessToSlicerConnection;
            }
            else if (CurrentConnection != null && !CurrentConnection.EqualsConnection(ResourceInstance.RecipientSlicingConnection))
            {
                recipientSlicersPlaceholder.DisabledPlaceholderTip = recipientSlicersPlaceholder.ToolTip = PublicationRuleText.Message_SlicerPlaceholderDisabled;
            }

            // Binding comes last so the placeholders render with the enablement set just above.
            FilterPlaceholderHelper.BindPlaceholders();
            RecipientSlicerPlaceholderHelper.BindPlaceholders();
        }


        /// <summary>
        /// Sends the rule to the current user only, after copying control values into the resource.
        /// </summary>
        internal void SendTestPublication_Action(object sender, OptionItemEventArgs e)
        {
            UpdateResource();

            // By C# precedence this reads as (run-as user differs and it is a member publication)
            // or ShouldChangeRunAsUser(); in either case the run-as user is reset and the user has
            // to send again.
            if (ResourceInstance.RunAsUser != _userProvider.User && ResourceInstance.IsMemberPublication || ShouldChangeRunAsUser())
            {
                ChangeAndNotifyRunAsUser();
                return;
            }
            // The test goes to the current user's active email, so that address must be valid.
            if (_userProvider.User.ActiveEmail.IsEmailAddress() == false)
            {
                ShowSimpleMessage(PublicationRuleText.Title_NoValidEmail, PublicationRuleText.Message_NoValidEmail.FormatWith(Settings.SettingsText.TaskUserProfile));
                return;
            }

            SendTestPublication();
        }

        private void SendTestPublication()
        {
            // A clone is sent, so the send works on a snapshot and not on the instance still being
            // edited.
            PublicationRuleHelper.SendTest((PublicationRule)ResourceInstance.Clone(), _userProvider.User);
            ShowSimpleMessage(PublicationRuleText.Title_SentSuccessfully, PublicationRuleText.Message_TestPublicationSent.FormatWith(_userProvider.User.Name, _userProvider.User.ActiveEmail));
        }

        /// <summary>
        /// Checks run in order (run-as user, recipients present, recipient emails, sender email),
        /// and the first failure shows its message and stops the send.
        /// </summary>
        protected void SendNow_Click(object sender, EventArgs e)
        {
            UpdateResource();
            this.RequestUpdate();

            if (ShouldChangeRunAsUser())
            {
                ChangeAndNotifyRunAsUser();
                return;
            }

            // NeedsRecipients is false for custom folder and Slack destinations and for member
            // publications, whose recipients come from the slicer.
            if (NeedsRecipients && NoRecipients)
            {
                ShowSimpleMessage(PublicationRuleText.Title_NoRecipients, PublicationRuleText.Message_NoRecipients);
                return;
            }

            // Blocks only when every recipient is invalid, so one valid address is enough; an
            // empty list never gets here because email destinations already passed the
            // NeedsRecipients check above.
            if (NeedsRecipientEmail && OnlyRecipientsWithInvalidEmail)
            {
                ShowSimpleMessage(PublicationRuleText.Title_NoValidRecipientEmails, PublicationRuleText.Message_NoValidRecipientEmails);
                return;
            }

            if (NeedsSenderEmail && SenderEmailIsValid == false)
            {
                ShowSimpleMessage(PublicationRuleText.Title_NoValidEmail, PublicationRuleText.Message_NoValidEmail.FormatWith(Settings.SettingsText.TaskUserProfile));
                return;
            }

            PublicationRuleHelper.SendNow((PublicationRule)ResourceInstance.Clone());
            ShowSimpleMessage(PublicationRuleText.Title_SentSuccessfully, PublicationRuleText.Message_SentSuccessfully);
        }

        /// <summary>
        /// With a From user set, that user's address is checked; with From null, the service
        /// address from _publicationRuleFromAddress is checked.
        /// </summary>
        private bool SenderEmailIsValid => ResourceInstance.From != null ? ResourceInstance.FromAddress.IsEmailAddress() : _publicationRuleFromAddress.Value.IsEmailAddress();

        private bool NeedsSenderEmail => ResourceInstance.Destination is EmailPublicationDestination;

        private bool NoRecipients => ResourceInstance.AllRecipients.None();

        private bool NeedsRecipientEmail => ResourceInstance.Destination is EmailPublicationDestination && ResourceInstance.IsMemberPublication == false;

        private bool OnlyRecipientsWithInvalidEmail => ResourceInstance.AllRecipients.All(IsRecipientWithInvalidEmail);

        /// <summary>
        /// Email recipients are judged by their own address, and user recipients by the stored
        /// user's active email.
        /// </summary>
        private static bool IsRecipientWithInvalidEmail(Recipient recipient)
        {
            return recipient.IfIs((EmailRecipient er) => !er.Email.IsEmailAddress()) ||
                   recipient.IfIs((UserRecipient r) => !UserHasValidEmail(r));
        }

        private static bool UserHasValidEmail(UserRecipient userRecipient)
        {
            // A user name that no longer resolves to a stored user counts as having no valid
            // email.
            var user = User.UserFromStore(userRecipient.UserName);
            return user != null && user.ActiveEmail.IsEmailAddress();
        }

        private bool NeedsRecipients => !(ResourceInstance.Destination is CustomPublicationDestination || ResourceInstance.Destination is SlackPublicationDestination) && ResourceInstance.IsMemberPublication == false;

        /// <summary>
        /// Checkbox ribbon items copy their checked state into the rule; marking the provider dirty
        /// makes the ribbon render again and the rule is flagged unsaved.
        /// </summary>
        internal void FilterConditions_Action(object sender, OptionItemEventArgs e)
        {
            ResourceInstance.FilterConditions = e.Item.Checked;
            MyOptionProvider.MarkAsDirty();
            ResourceInstance.MarkAsUnsaved();
        }

        internal void Disable_Action(object sender, OptionItemEventArgs e)
        {
            ResourceInstance.Disabled = e.Item.Checked;
            MyOptionProvider.MarkAsDirty();
            ResourceInstance.MarkAsUnsaved();
        }

        internal void NotifyDistributionResults_Action(object sender, OptionItemEventArgs e)
        {
            ResourceInstance.NotifyOwnerOfDistributionInfo = e.Item.Checked;
            MyOptionProvider.MarkAsDirty();
            ResourceInstance.MarkAsUnsaved();
        }

        internal void AttachmentFormat_Action(object sender, OptionItemEventArgs e)
        {
            // IdSuffix must be a FileFormat member name; Enum.Parse throws for any other text.
            var fileFormat = (FileFormat)Enum.Parse(typeof(FileFormat), e.Item.IdSuffix);
            SetAttachmentPrintFormat(fileFormat);
        }

        /// <summary>
        /// Each distribute action swaps in a fresh destination object, so settings of the previous
        /// destination, such as a Slack channel, are dropped.
        /// </summary>
        internal void DistributeEmail_Action(object sender, OptionItemEventArgs e)
        {
            SetDestination(new EmailPublicationDestination());
        }

        internal void DistributePersonalFolder_Action(object sender, OptionItemEventArgs e)
        {
            SetDestination(new PersonalFolderPublicationDestination());
        }

        internal void DistributeSlack_Action(object sender, OptionItemEventArgs e)
        {
            SetDestination(new SlackPublicationDestination());
        }

        // No pretty entity resolving here. The folderId is just the id text from a field.
        protected void SelectCustomFolderButton_Click(object sender, EventArgs e)
        {
            // Text that is not a GUID is ignored and the destination stays as it was.
            if (Guid.TryParse(CustomFolderId.Value, out var customFolderId))
            {
                SetDestination(new CustomPublicationDestination { Destination = new ResourceReference<Folder>(customFolderId) });
            }
        }

        internal void DistributeCustomFolder_Action(object sender, OptionItemEventArgs e)
        {
            // Preselects the current custom folder in the picker when the destination already is
            // one.
            var folderId = ResourceInstance.Destination.IfIs((CustomPublicationDestination c) => c.Destination.Id);
            var selectResourceArgs = new SelectResourceDisplayArgs { Title = PublicationRuleText.Title_SelectCustomFolder, SelectedResource = folderId, ResourceType = typeof(Folder), HideSystemResources = true };
            _selectCustomFolder.Show(selectResourceArgs);
        }

        private void SelectCustomFolderClosed(object sender, ModalPopupClosedEventArgs args)
        {
            // Cancel leaves the destination unchanged; any other action carries a
            // SelectResourceClosedEventArgs with the chosen folder.
            if (args.Action == ModalPopupClosedEventArgs.CommonActions.Cancel)
                return;

            var folderId = ((SelectResourceClosedEventArgs)args).SelectedResource;
            SetDestination(new CustomPublicationDestination { Destination = new ResourceReference<Folder>(folderId) });
        }

        /// <summary>
        /// One path for every destination change: the visibility of the destination-specific rows
        /// is refreshed and the affected panels are queued for a partial update.
        /// </summary>
        private void SetDestination(PublicationDestination destination)
        {
            ResourceInstance.Destination = destination;

            SetDisableStates();
            RequestUpdateForDisabledParts();

            ResourceInstance.MarkAsUnsaved();
            MyOptionProvider.MarkAsDirty();
        }

        /// <summary>
        /// For example, Slack shows the channel row, hides recipients, shows the message block and
        /// enables the subject; a personal folder shows recipients, hides the message and disables
        /// the subject.
        /// </summary>
        private void SetDisableStates()
        {
            bool slack = ResourceInstance.Destination is SlackPublicationDestination;
            bool email = ResourceInstance.Destination is EmailPublicationDestination;

            ChannelContainer.Visible = slack;
            RecipientsContainer.Visible = !slack;
            // Hidden through CSS display rather than Visible, so the message block stays in the
            // rendered markup.
            MessageBlockPanel.Style["display"] = email || slack ? "block" : "none";
            txtSubject.Enabled = email || slack;
        }

        private void RequestUpdateForDisabledParts()
        {
            MessageBlockPanel.RequestUpdate();
            txtSubject.RequestUpdate();
            this.RequestUpdate();
        }

        /// <summary>
        /// The format is stored even when some attachments cannot be produced in it; the user only
        /// gets a warning.
        /// </summary>
        private void SetAttachmentPrintFormat(FileFormat fileFormat)
        {
            ResourceInstance.AttachmentFormat = fileFormat;
            MyOptionProvider.MarkAsDirty();
            ResourceInstance.MarkAsUnsaved();

            var incompatibleAttachments = ResourceInstance.Attachments.Where(resourceReference => !_attachmentDispatcher.HasGenerator(resourceReference.ResourceForRead, fileFormat, _userProvider.User)).ToList();
            if (incompatibleAttachments.Any())
            {
                // At most 10 names are listed, HTML-escaped; with 12 incompatible attachments, 10
                // names appear and an ellipsis is added below.
                var badResourceNames = incompatibleAttachments.Take(10).Select(rr => rr.Name.Value.EscapeForHtml());
                string message = PublicationRuleText.Message_IncompatibleFileFormat.FormatWith(fileFormat.GetLocalized(), badResourceNames.Join("<br/> - "));
                if (incompatibleAttachments.CountExceeds(10))
                {
                    message += "<br/>   ... ";
                }
                ShowSimpleMessage(ControlText.Title_Warning, message);
            }
        }

        /// <summary>
        /// Switches to an existing background tasks pane if one is open; otherwise it creates one
        /// filtered to this rule's id.
        /// </summary>
        internal void History_Action(object sender, OptionItemEventArgs e)
        {
            Maybe<BackgroundTasksBootstrapPane> backgroundTasksPane =
                MultipaneViewController.Panes.OfType<BackgroundTasksBootstrapPane>().FirstOrNone();

            backgroundTasksPane.Do(
                (BackgroundTasksBootstrapPane pane) => MultipaneViewController.SwitchPane(pane),
                () => MultipaneViewController.CreatePaneAndSwitch(new BackgroundTasksBootstrapPane(new BackgroundTaskPaneParameters() { ResourceId = ResourceInstance.Id })));
        }

        /// <summary>
        /// The controller is scoped to the current page key.
        /// </summary>
        private static MultipaneViewController MultipaneViewController => MultipaneViewController.ForPageKey(PageKey.Current);

        internal void NumberTestSlices_Action(object sender, OptionItemEventArgs e)
        {
            // The spin editor's numeric value is cast to int, which drops any fraction.
            ResourceInstance.NumberTestSlices = (int)((ClientControls.Ribbon.SpinEdit)e.Item).NumericValue;
            ResourceInstance.MarkAsUnsaved();
        }

        protected void CubeDropDownList_SelectionChanged(object sender, EventArgs e)
        {
            // Going through the CurrentConnection setter fires the navigation event and rebuilds
            // the helpers before the connections refresh.
            CurrentConnection = cubeDropDownList.GetSelectedConnection(ResourceInstance);

            UpdateConnections();
        }

        private void From_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the current user's id maps to a user; any other value, including the empty
            // service-account value, sets From to null.
            ResourceInstance.From = From.SelectedValue == _userProvider.User.UserId ? _userProvider.User : null;
            ResourceInstance.MarkAsUnsaved();
            // The list is rebuilt so it matches the new From value.
            PopulateFromDisplay();

            this.RequestUpdate();
        }

        /// <summary>
        /// Copies control values into the resource; the send and save paths call it before reading
        /// the rule.
        /// </summary>
        public override void UpdateResource()
        {
            // Filters are cleaned up before anything reads the rule.
            ResourceInstance.CleanUpFilters();
            ResourceInstance.Subject.Value = txtSubject.Text;
            // The Slack channel is read only when the destination is Slack, since the text box
            // belongs to that destination.
            if (ResourceInstance.Destination is SlackPublicationDestination slackDestination)
            {
                slackDestination.Channel = SlackChannel.Text;
            }
        }

        /// <summary>
        /// Reverse of UpdateResource; a null Subject leaves the text box empty.
        /// </summary>
        internal override void PopulateControlValues()
        {
            txtSubject.Text = ResourceInstance.Subject?.Value;
            if (ResourceInstance.Destination is SlackPublicationDestination slackDestination)
            {
                SlackChannel.Text = slackDestination.Channel;
            }
        }

        private void ChangeAndNotifyRunAsUser()
        {
            ChangeRunAsUserToCurrent();
            ShowSimpleMessage(ControlText.Title_Warning, PublicationRuleText.Message_Warning.FormatWith(PublicationRuleText.Message_RunAsUserChanged));
        }

        /// <summary>
        /// Returning false aborts this save after the run-as user has been reset, so the user saves
        /// again under the new identity. Otherwise invalid data sources only raise a warning, and
        /// the change flags are cleared so later comparisons start from this save.
        /// </summary>
        public override bool ProceedWithSave()
        {
            if (ShouldChangeRunAsUser())
            {
                ChangeAndNotifyRunAsUser();
                return false;
            }

            NotifyIfHasInvalidDataSources();
            FilterPlaceholderHelper.FilterChanged = false;
            RecipientSlicerPlaceholderHelper.RecipientSlicerChanged = false;

            SyncArtifactsFromPersistence();

            return true;
        }

        /// <summary>
        /// Copies the stored artifacts into the edited rule through CloneLikeXml, so a save writes
        /// back what is persisted rather than what the edited instance held; with no stored rule,
        /// both become null.
        /// </summary>
        private void SyncArtifactsFromPersistence()
        {
            var test = _insecureResourceService.GetForRead<PublicationRule>(ResourceReference.Id);
            ResourceInstance.Artifact = test?.Artifact.CloneLikeXml();
            ResourceInstance.MemberArtifacts = test?.MemberArtifacts.CloneLikeXml();
        }

        /// <summary>
        /// Resets the run-as user and revalidates the slicers for the new identity.
        /// </summary>
        private void ChangeRunAsUserToCurrent()
        {
            ResourceInstance.RunAsUser = _userProvider.User;
            // Existing slicers the new user cannot query are cleared; otherwise the member list is
            // regenerated and the queries are checked again.
            if (RecipientSlicerPlaceholderHelper.SetList.Sets.Any() && !UserHasAccessToRecipientSlicesConnection)
            {
                ClearRecipientSlicerAndNotify();
            }
            else
            {
                ResourceInstance.ForceRecipientMemberRegeneration();
                ValidateRecipientSlicerAndFilters();
            }
            PopulateRunAsDisplay();
            ResourceInstance.MarkAsUnsaved();
            this.RequestUpdate();
        }

        /// <summary>
        /// Clears the slicer sets, refreshes ribbon and visibility, and tells the user why.
        /// </summary>
        private void ClearRecipientSlicerAndNotify()
        {
            RecipientSlicerPlaceholderHelper.ClearSets();
            MyOptionProvider.MarkAsDirty();
            SetDisableStates();
            this.RequestUpdate();
            DisplayErrorMessage(PublicationRuleText.Error_CannotQuerySlicesConnection, PublicationRuleText.Error_CannotQuerySlicesConnectionDetails);
        }

        private void NotifyIfHasInvalidDataSources()
        {
            // Only the first 10 invalid data sources are gathered, each shown as caption and path,
            // HTML-escaped.
            var invalidDataSources = ResourceInstance.AllDataSources.Where(ds => !ds.IsValid).Take(10).ToList();

            if (invalidDataSources.Any())
            {
                string message = PublicationRuleText.Message_Warning.FormatWith(PublicationRuleText.Message_InvalidDataSource.FormatWith(invalidDataSources.Select(ds => $"{ds.Caption} ({ds.Path})".EscapeForHtml()).Join("<br>-")));

                ShowSimpleMessage(PublicationRuleText.Title_InvalidDataSource, message);
            }
        }

        /// <summary>
        /// True only when the rule runs as another user, a stored copy exists, and From, the
        /// attachment ids, the recipients or the filter or slicer contents differ from it; a rule
        /// with no stored copy gives false.
        /// </summary>
        internal bool ShouldChangeRunAsUser()
        {
            var currentObject = ResourceInstance;
            if (currentObject.RunAsUser != _userProvider.User)
            {
                var persistedObject = _insecureResourceService.GetResourceForWrite(currentObject.Id) as PublicationRule;
                if (persistedObject != null)
                {
                    if (currentObject.From != persistedObject.From)
                    {
                        return true;
                    }

                    // Both sides are sorted by id, so a change in order alone does not count as a
                    // change.
                    if (!currentObject.Attachments.OrderBy(a => a.Id).SequenceEqual(persistedObject.Attachments.OrderBy(a => a.Id)))
                    {
                        return true;
                    }

                    // Sorting by the recipients themselves relies on Recipient's default ordering.
                    if (!currentObject.AllRecipients.OrderBy(a => a).SequenceEqual(persistedObject.AllRecipients.OrderBy(a => a)))
                    {
                        return true;
                    }

                    if (FilterPlaceholderHelper.FilterChanged)
                    {
                        return true;
                    }

                    if (RecipientSlicerPlaceholderHelper.RecipientSlicerChanged)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For member publications the member list is generated first. A query diagnosis jumps to
        /// the slicing connection and skips filter validation; other localized failures either
        /// reset the run-as user or clear the slicers.
        /// </summary>
        private void ValidateRecipientSlicerAndFilters()
        {
            if (ResourceInstance.IsMemberPublication)
            {
                try
                {
                    ResourceInstance.GenerateMembersList();
                }
                catch (QueryPartDiagnosisException diagnosis)
                {
                    HandleQueryValidationFailure(diagnosis, ResourceInstance.RecipientSlicingConnection);
                    return;
                }
                catch (LocalizedException exception)
                {
                    // A failure while running as another user is blamed on that identity, so the
                    // rule switches to the current user, which validates again inside
                    // ChangeRunAsUserToCurrent.
                    if (ResourceInstance.RunAsUser != _userProvider.User)
                    {
                        ChangeRunAsUserToCurrent();
                        DisplayErrorMessage(PublicationRuleText.Message_PreviousRunAsFailed, exception.AdvancedErrorMessage);
                    }
                    else
                    {
                        RecipientSlicerPlaceholderHelper.ClearSets();
                        DisplayErrorMessage(PublicationRuleText.Message_RecipientSlicesFailed, exception.AdvancedErrorMessage);
                    }
                }
            }

            ValidateRecipientFilters();
        }

        /// <summary>
        /// Checks the filter sets of each accessible connection; connection is kept outside the
        /// loop so the catch knows which one failed, and the first failure ends the loop.
        /// </summary>
        private void ValidateRecipientFilters()
        {
            ICubeConnectionInfo connection = null;
            try
            {
                foreach (var currentConnection in ResourceInstance.AccessibleConnections)
                {
                    connection = currentConnection;
                    var setList = ResourceInstance.Filters.ForConnection(connection);
                    if (setList.Sets.Any())
                    {
                        QueryHelper.ValidateSetList(setList, connection);
                    }
                }
            }
            catch (QueryPartDiagnosisException diagnosis)
            {
                HandleQueryValidationFailure(diagnosis, connection);
            }
        }
        /// <summary>
        /// Selects the failing connection and rebuilds the helpers explicitly, because on the first
        /// load the setter does not rebuild them; then it shows the placeholders and raises the
        /// query error.
        /// </summary>
        private void HandleQueryValidationFailure(QueryPartDiagnosisException exception, ICubeConnectionInfo connection)
        {
            CurrentConnection = connection;
            InitializePlaceholderHelper();
            ControlElementStates.DesignPlaceholdersVisible = true;
            EventManager.Current.InvokeQueryError(this, exception);
        }

        /// <summary>
        /// Called after attachments or events change, since the rule's accessible connections
        /// depend on them.
        /// </summary>
        private void UpdateConnections()
        {
            PopulateCubeDropDown();
            ConnectionsPanel.RequestUpdate();
            EnsureRecipientSlicers();
        }

        /// <summary>
        /// Slicers without a slicing connection are cleared. With no slicers left, the slicing
        /// connection follows the current connection, so slicing later starts on whatever
        /// connection is selected.
        /// </summary>
        private void EnsureRecipientSlicers()
        {
            if (RecipientSlicerPlaceholderHelper.SetList.Sets.Any() && ResourceInstance.RecipientSlicingConnection == null)
            {
                ClearRecipientSlicerAndNotify();
            }

            if (RecipientSlicerPlaceholderHelper.SetList.Sets.None())
            {
                ResourceInstance.RecipientSlicingConnection = CurrentConnection;
                InitializePlaceholderHelper();
                this.RequestUpdate();
            }
        }

        /// <summary>
        /// The first load builds the helpers from the resource and registers both placeholders with
        /// the query design state. Every other call restores lightweight helpers from the state
        /// pockets and points them at the current connections.
        /// </summary>
        internal void InitializePlaceholderHelper()
        {
            // The null check makes the full build and the QueryDesign registration happen once;
            // repeat calls during the first load take the state-pocket path.
            if (FirstTimeLoaded && FilterPlaceholderHelper == null)
            {
                FilterPlaceholderHelper = new PublicationRuleFilterPlaceholderHelper(
                    ResourceInstance, ResourceInstance.Filters, FiltersStatePocket, CurrentConnection, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes, MyOptionProvider);

                var filterQueryPlaceholder = FilterPlaceholderHelper.AddFilterQueryPlaceholder(filtersPlaceholder);

                RecipientSlicerPlaceholderHelper = new PublicationRuleRecipientSlicerPlaceholderHelper(
                    ResourceInstance, RecipientSlicersStatePocket, ResourceInstance.RecipientSlicingConnection, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes, MyOptionProvider);

                var recipientSlicerPlaceholder = RecipientSlicerPlaceholderHelper.AddRecipientSlicersPlaceholder(recipientSlicersPlaceholder);


                PublicationRuleViewState.QueryDesign
                                        .SetStackControllerStatePocketKey(TemplateInstanceStackController.StatePocket.StatePocketKey)
                                        .AddPlaceholder(FilterPlaceholderHelper, filterQueryPlaceholder, ResourceControlText.Label_Filters)
                                        .AddPlaceholder(RecipientSlicerPlaceholderHelper, recipientSlicerPlaceholder, PublicationRuleText.Label_RecipientSlices);
            }
            else
            {
                FilterPlaceholderHelper = new PublicationRuleFilterPlaceholderHelper(FiltersStatePocket);
                FilterPlaceholderHelper.UpdateQueryPlaceholders(filtersPlaceholder);
                FilterPlaceholderHelper.SetFilter(ResourceInstance.Filters, CurrentConnection);
                RecipientSlicerPlaceholderHelper = new PublicationRuleRecipientSlicerPlaceholderHelper(RecipientSlicersStatePocket) { Connection = ResourceInstance.RecipientSlicingConnection };
                RecipientSlicerPlaceholderHelper.UpdateQueryPlaceholders(recipientSlicersPlaceholder);
            }
        }

        protected virtual PublicationRuleViewState PublicationRuleViewState => (PublicationRuleViewState)ResourceViewState;

        private void PopulateCubeDropDown()
        {
            cubeDropDownList.PopulateCubeConnections(ResourceInstance.AccessibleConnections, CurrentConnection);


            if (_profile.IsUsingNewUI())
            {
                this.cubeSelection.Visible = false;
            }
            else
            {
                // The old UI shows the selector only when there is more than one accessible
                // connection; for example, two connections give an empty display value.
                cubeSelection.Style[HtmlTextWriterStyle.Display] = ResourceInstance.AccessibleConnections.CountExceeds(1) ? string.Empty : "none";
            }


            if (_profile.IsUsingNewUI())
            {
                if (CurrentConnection == null)
                {
                    // The new UI has no visible selector, so with nothing chosen it picks the
                    // first queryable connection by caption; with none queryable it stays null.
                    CurrentConnection =
                        ResourceInstance.AccessibleConnections.Where(c => c.CanQuery()).OrderBy(c => c.BuildCaption()).FirstOrDefault();
                }
            }
            else
            {

                // The old UI always takes the dropdown's selection, which may replace the stored
                // connection.
                CurrentConnection = cubeDropDownList.GetSelectedConnection(ResourceInstance);
            }

            // The connection that drives recipient slicing is labelled in the list, but only while
            // slicer sets exist.
            if (ResourceInstance.RecipientSlicingConnection != null && ResourceInstance.RecipientsSlicer.Sets.Any())
            {
                ListItem slicerConnectionListItem = cubeDropDownList.Items.FindByValue(ResourceInstance.RecipientSlicingConnection.ConnectionDropDownValue());
                if (slicerConnectionListItem != null)
                {
                    slicerConnectionListItem.Text = PublicationRuleText.Label_SlicingConnection + slicerConnectionListItem.Text;
                }
            }
        }

        /// <summary>
        /// The service account comes first with an empty value and the current user second; a
        /// different stored From user is added as a third entry and selected.
        /// </summary>
        private void PopulateFromDisplay()
        {
            From.Items.Clear();
            From.Items.Add(new ListItem(SenderCaption(PublicationRuleText.FromOption_ServiceAccount, _publicationRuleFromAddress.Value), string.Empty));
            From.Items.Add(new ListItem(SenderCaption(_userProvider.User.FullName, _userProvider.User.ActiveEmail), _userProvider.User.UserId));

            From.SelectedValue = ResourceInstance.From == _userProvider.User ? _userProvider.User.UserId : string.Empty;

            if (ResourceInstance.From != null && ResourceInstance.From != _userProvider.User)
            {
                From.Items.Add(new ListItem(SenderCaption(ResourceInstance.From.FullName, ResourceInstance.From.ActiveEmail), ResourceInstance.From.UserId));
                From.SelectedValue = ResourceInstance.From.UserId;
            }
        }

        /// <summary>
        /// For example, SenderCaption("X", "") gives "X [" plus Label_NoEmailAddress plus "]",
        /// while a malformed address shows Title_NoValidEmail in the brackets.
        /// </summary>
        internal static string SenderCaption(string name, string emailAddress)
        {
            emailAddress = emailAddress.IsEmailAddress() ? emailAddress : (emailAddress.IsNullOrEmpty() ? PublicationRuleText.Label_NoEmailAddress : PublicationRuleText.Title_NoValidEmail);

            return name + " [" + emailAddress + "]";
        }

        private void PopulateRunAsDisplay()
        {
            RunAsUser.InnerText = "";
            if (ResourceInstance.RunAsUser != null)
            {
                RunAsUser.InnerText = ResourceInstance.RunAsUser.Name;
                RunAsUser.Attributes["title"] = ResourceInstance.RunAsUser.FullName;
            }
        }

        /// <summary>
        /// Unusable attachment references are removed from the rule itself, not only from the
        /// display; an empty list shows the drag hint.
        /// </summary>
        private void DisplayAttachments()
        {
            divAttachments.Controls.Clear();
            ResourceInstance.Attachments.RemoveAll(r => !r.IsUsable);

            foreach (var resource in ResourceInstance.Attachments)
            {
                var item = new ResourceListItem(resource.ResourceForRead);
                item.OnRemove += RemoveAttachment;
                divAttachments.Controls.Add(item);
            }

            if (ResourceInstance.Attachments.None())
            {
                divAttachments.Controls.Add(BuildDragHereIndicator());
            }
        }

        private void RemoveAttachment(object sender, ResourceListItemRemoveEventArgs e)
        {
            // Every reference with the removed id is dropped before the list is redrawn.
            ResourceInstance.Attachments.RemoveAll(n => n.Id == e.ResourceIdToRemove);
            DisplayAttachments();
            divAttachments.RequestUpdate();
            UpdateConnections();
            ResourceInstance.MarkAsUnsaved();
        }

        private void DisplayEvents()
        {
            divEvents.Controls.Clear();
            // Conditions whose resource no longer exists are removed from the rule before the list
            // is built.
            ResourceInstance.BooleanCondition.Conditions.RemoveAll(r => !r.ResourceExists);

            // The list items are built inside a SystemUserContext scope that ends after the loop.
            using (new SystemUserContext())
            {
                foreach (var resource in ResourceInstance.BooleanCondition.Conditions)
                {
                    var item = new ResourceListItem(resource.ResourceForRead);
                    item.OnRemove += RemoveEvent;
                    divEvents.Controls.Add(item);
                }
            }

            if (ResourceInstance.BooleanCondition.Conditions.None())
            {
                divEvents.Controls.Add(BuildDragHereIndicator());
            }
        }

        private void RemoveEvent(object sender, ResourceListItemRemoveEventArgs e)
        {
            ResourceInstance.BooleanCondition.Conditions.RemoveAll(n => n.Id == e.ResourceIdToRemove);
            DisplayEvents();
            divEvents.RequestUpdate();
            UpdateConnections();
            ResourceInstance.MarkAsUnsaved();
        }

        private static HtmlGenericControl BuildDragHereIndicator()
        {
            // Placeholder shown in an empty drop list, styled with the publication-dragHere class.
            return new HtmlGenericControl("div") { InnerText = PublicationRuleText.Label_DragResourcesHere, Attributes = { ["class"] = "publication-dragHere" } };
        }

        /// <summary>
        /// Only draggable items carrying the resources helper class may be dropped on this control.
        /// </summary>
        public string AcceptSelector => "." + DragDropManagerControl.DragHelperCssClasses.Resources;

        public void DropHandler(object sender, DropEventArgs e)
        {
            // Resources are loaded with the current user's rights; drops on any other target are
            // ignored.
            var resources = e.ResourceIds.Select(resourceId => SecureResourceService.Static.GetResourceForRead(resourceId, _userProvider.User)).EnumerateShallowCopy();
            if (e.DropTargetClientId == divAttachments.ClientID)
            {
                AttachmentsDropHandler(resources);
            }
            else if (e.DropTargetClientId == divEvents.ClientID)
            {
                EventsDropHandler(resources);
            }
        }

        private void EventsDropHandler(IEnumerable<Resource> resources)
        {
            // All-or-nothing: a single non-event resource rejects the whole drop and lists the
            // offending names.
            if (resources.Any(r => !(r is PelvazoEvent)))
            {
                var invalidResources = new StringBuilder(PublicationRuleText.Message_EventsOnly);
                resources.Where(r => !(r is PelvazoEvent)).ForEach(r => invalidResources.Append("<br>- " + r.Name.Value.EscapeForHtml()));
                ShowSimpleMessage(PublicationRuleText.MessageTitle_CannotAdd, invalidResources.ToString());
                return;
            }

            // Events already in the conditions are skipped by id, so dropping one twice adds it
            // once.
            ResourceInstance.BooleanCondition.Conditions.AddRange(resources.Where(r => ResourceInstance.BooleanCondition.Conditions.None(n => n.Id == r.Id)).Select(resource => new ResourceReference<PelvazoEvent>(resource.Id)));
            DisplayEvents();
            divEvents.RequestUpdate();
            UpdateConnections();
            ResourceInstance.MarkAsUnsaved();
        }

        private void AttachmentsDropHandler(IEnumerable<Resource> resources)
        {
            // Only IPrintable resources can be attachments; one that is not rejects the whole
            // drop.
            if (resources.Any(r => !(r is IPrintable)))
            {
                var invalidResources = new StringBuilder(PublicationRuleText.Message_PrintableOnly);
                resources.Where(r => !(r is IPrintable)).ForEach(r => invalidResources.Append("<br>- " + r.Name.Value.EscapeForHtml()));
                ShowSimpleMessage(PublicationRuleText.MessageTitle_CannotAdd, invalidResources.ToString());
                return;
            }

            // As with events, ids already attached are skipped.
            ResourceInstance.Attachments.AddRange(resources.Where(r => ResourceInstance.Attachments.None(n => n.Id == r.Id)).Select(resource => new ResourceReference<Resource>(resource.Id)));
            DisplayAttachments();
            divAttachments.RequestUpdate();
            UpdateConnections();
            ResourceInstance.MarkAsUnsaved();
        }

        public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

        /// <summary>
        /// Looks in the recipient slicer first, then in each accessible connection's filters, and
        /// the first match is the one shown. With the design panel the actions are queued for the
        /// client; otherwise the part is shown directly.
        /// </summary>
        public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
        {

            if (new List<IQueryPart> { ResourceInstance.RecipientsSlicer }.FindQueryPart(diagnosis.FaultyQueryPartId) != null)
            {
                if (_profile.Options.IsUsingQueryDesignPanel())
                {
                    _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(RecipientSlicerPlaceholderHelper, diagnosis));
                }
                else
                {
                    TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, RecipientSlicerPlaceholderHelper);
                }
                return;
            }

            foreach (var currentConnection in ResourceInstance.AccessibleConnections)
            {
                var setList = ResourceInstance.Filters.ForConnection(currentConnection);
                if (new List<IQueryPart> { setList }.FindQueryPart(diagnosis.FaultyQueryPartId) != null)
                {
                    // The faulty filter belongs to this connection, so it is selected and the
                    // helpers are rebuilt before the part is shown.
                    CurrentConnection = currentConnection;
                    InitializePlaceholderHelper();
                    if (_profile.Options.IsUsingQueryDesignPanel())
                    {
                        _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(FilterPlaceholderHelper, diagnosis));
                    }
                    else
                    {
                        TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, FilterPlaceholderHelper);
                    }
                    break;
                }
            }
        }

        public bool AllowTogglePlaceholders => true;
        /// <summary>
        /// Reloads the rule's content and redraws the whole control.
        /// </summary>
        public void RefreshDataContent()
        {
            (ResourceInstance).RefreshResourceContent();
            this.RequestUpdate();
        }

        /// <summary>
        /// Passes the client script whether the recipient token input is active, the connection
        /// list, the queued query actions and the ids of the custom folder field and button.
        /// </summary>
        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                var descriptor = new ExtractableScriptControlDescriptor(typeof(PublicationRuleView).FullName, ClientID);
                descriptor.AddProperty("TokenInputEnabled", NeedsRecipients);
                descriptor.AddProperty("PopulateDropDownInfo", ResourceInstance.AccessibleConnections.GetPopulateDropDownInfo(CurrentConnection));
                descriptor.AddScriptProperty("InitialQueryActions", _initialQueryActions.AsEnumerable().PelvazoToClientJson());
                descriptor.AddProperty("CustomFolderHiddenFieldId", CustomFolderId.ClientID);
                descriptor.AddProperty("SelectCustomFolderButtonId", SelectCustomFolderButton.ClientID);

                return descriptor;
            }
        }
    }
}
