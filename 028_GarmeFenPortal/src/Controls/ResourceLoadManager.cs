/*
 * Decides which panes the portal opens, both from the request's query string on the first load and
 * later from open and create requests raised through EventManager.Current. OnInit copies the
 * injected services into fields, builds the child controls and subscribes the three handlers, so
 * OnLoad and the handlers can rely on them. Resource opens pass through existence, usability and
 * organization checks. After those checks a resource becomes a download prompt, a solution-upgrade
 * pane or an ordinary resource pane. Named panes go through a switch that first tries to reuse an
 * open pane for some names, and every new pane is created and activated through PaneController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using DevExpress.Web.Internal;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Pages;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using StringExtensions = Pelvazo.Text.StringExtensions;
using Pelvazo.JsonSerialization;
using GarmeFen.Core.Persistence;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public class ResourceLoadManager : BaseControl, ICanHasStatePocket, IProvidesStatePocketKeys
	{
        /// <summary>
        /// Conditional update panel with ChildrenAsTriggers off, so it refreshes only when
        /// explicitly updated or triggered, not on every child postback; it hosts the download
        /// popup.
        /// </summary>
        private PelvazoUpdatePanel _updatePanel;

        /// <summary>
        /// These services stay null until OnInit runs, so OnLoad, the event handlers and every open
        /// path depend on OnInit having run first.
        /// </summary>
        private IOptionalOrganizationResourcePathLoader _resourcePathLoader;
        private IProfileOptions _profileOptions;
        private IOrganization _organization;
        private Pelvazo.Web.Core.IViewStateRepository _viewStateRepository;
        private IMapResourcesViewStateFactory _mapResourcesViewStateFactory;
        private GarmeFen.Core.Security.ISecurityService _securityService;
        private Pelvazo.Web.Core.Content.IContentPathResolver _contentPathResolver;
        private Pelvazo.Web.Core.SolutionDeployment.ISolutionUpgradeRunningJudge _solutionUpgradeRunningJudge;
        private IResourceContentUrlHelper _resourceContentUrlHelper;
        private ResolutionPaneFactory _resolutionPaneFactory;
        private BrandingSettingsBootstrapPaneFactory _brandingSettingsBootstrapPaneFactory;
        private IDownloadableBlobTypeValidator _downloadableBlobTypeValidator;
        private ITemporaryResourceRequestHelper _temporaryResources;

		/// <summary>
		/// Query-string keys: "pane" names the pane to open on first load and "params" carries its
		/// raw parameter string, which may be absent.
		/// </summary>
		internal const string PaneNameParam = "pane";
		internal const string PaneParametersParam = "params";

		/// <summary>
		/// Names matched by OpenNewNonResourcePane and SwitchToPaneIfAlreadyOpen; a name not listed
		/// here matches no case in either switch and opens nothing.
		/// </summary>
		public static class NamedPane
		{
			public const string Welcome = "welcome";
			public const string ResourceSummary = "resourceSummary";
			public const string ResourceResolution = "resolutionWizard";
			public const string Angular = "angular";
            public const string React = "react";
			public const string BrandingSettings = "brandingSettings";
            public const string SolutionUpgrade = "solutionUpgrade";
			public const string Translations = "translations";
			public const string ChangeConnections = "changeConnections";
			public const string ReviewCalculations = "reviewCalculations";
			public const string MapResources = "mapResources";
			public const string MissingMembers = "missingMembers";
			public const string ValidateResources = "validateResources";
			public const string BackgroundTasks = "backgroundTasks";
		}

        /// <summary>
        /// Builds the panel and the popup; OpenBinaryFile shows _openBinaryFilePopup, so this must
        /// run before any download can be offered.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            _updatePanel = new PelvazoUpdatePanel()
                           {
                               ID = "upResourceLoadManager",
                               ChildrenAsTriggers = false,
                               UpdateMode = UpdatePanelUpdateMode.Conditional
                           };

			_openBinaryFilePopup = new ModalPopupContainer()
			                       {
				                       ControlType = typeof (SimpleMessageBox),
				                       ID = "DownloadBinaryFile"
			                       };

			_updatePanel.ContentTemplateContainer.Controls.Add(_openBinaryFilePopup);

            Controls.Add(_updatePanel);
        }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

		    // Each service arrives as a lambda parameter and is copied into its field; the
		    // parameter named undergoingSolutionUpgradeJudge fills _solutionUpgradeRunningJudge.
		    GarmeFen.Portal.Modules.FakeInjection.Construct.With((IOptionalOrganizationResourcePathLoader resourcePathLoader,
		                    IProfileOptions profileOptions,
		                    IOrganization organization,
		                    Pelvazo.Web.Core.IViewStateRepository viewStateRepository,
		                    IMapResourcesViewStateFactory mapResourcesViewStateFactory,
                            GarmeFen.Core.Security.ISecurityService securityService,
		                    Pelvazo.Web.Core.Content.IContentPathResolver contentPathResolver,
		                    Pelvazo.Web.Core.SolutionDeployment.ISolutionUpgradeRunningJudge undergoingSolutionUpgradeJudge,
		                    IResourceContentUrlHelper resourceContentUrlHelper,
                            ResolutionPaneFactory resolutionPaneFactory,
                            BrandingSettingsBootstrapPaneFactory brandingSettingsBootstrapPaneFactory,
                            IDownloadableBlobTypeValidator downloadableBlobTypeValidator,
                            ITemporaryResourceRequestHelper temporaryResources) =>
            {
                _resourcePathLoader = resourcePathLoader;
                _profileOptions = profileOptions;
                _organization = organization;
                _viewStateRepository = viewStateRepository;
                _mapResourcesViewStateFactory = mapResourcesViewStateFactory;
                _securityService = securityService;
                _contentPathResolver = contentPathResolver;
                _solutionUpgradeRunningJudge = undergoingSolutionUpgradeJudge;
                _resourceContentUrlHelper = resourceContentUrlHelper;
                _resolutionPaneFactory = resolutionPaneFactory;
                _brandingSettingsBootstrapPaneFactory = brandingSettingsBootstrapPaneFactory;
                _downloadableBlobTypeValidator = downloadableBlobTypeValidator;
                _temporaryResources = temporaryResources;
            });

            // Forces CreateChildControls now, so the popup field is set before OnLoad or any
            // subscribed handler can reach OpenBinaryFile.
            EnsureChildControls();

			// From here on, requests raised by other controls through EventManager.Current are
			// routed to this control's handlers.
			EventManager.Current.LoadResourceRequest += Current_LoadResourceRequest;
            EventManager.Current.LoadPaneRequest += Current_LoadPaneRequest;
			EventManager.Current.CreateResourceRequest += Current_CreateResourceRequest;
		}

	    protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

		    // The request is acted on only when FirstTimeLoaded holds. The checks run in a fixed
		    // priority: ?pane=welcome&Compare=true opens only the welcome pane, and the
		    // temporary-resource check runs only when neither pane nor Compare applies.
		    if (FirstTimeLoaded)
			{
                if (IsPaneSpecified())
                    OpenNamedPane();
                else if (IsComparison())
                    OpenComparison();
				else if (_temporaryResources.IsResourceInRequest(HttpContext.Current.Request))
                    OpenTemporaryResource();
				else
				    OpenRequestedResourceOrHomepageIfPossible();
			}
		}

        private void OpenComparison()
        {
            // new Guid throws if fromResourceId or toResourceId is missing or not a GUID, and
            // nothing here catches it.
            var parameters = LegacyWebFormsSerializer.LegacyToJson(new ResourceSummaryBootstrapPane.ResourceSummaryViewParameters
            {
                fromResourceId = new Guid(HttpContext.Current.Request.QueryString["fromResourceId"]),
                toResourceId = new Guid(HttpContext.Current.Request.QueryString["toResourceId"])
            });

            OpenNewNonResourcePane(NamedPane.ResourceSummary, parameters);
        }

        private static bool IsComparison()
		{
		    // Case-insensitive, so "TRUE" and "True" also count; any other value or a missing key
		    // is false.
		    return string.Equals(HttpContext.Current.Request.QueryString["Compare"], "true", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The temporary resource is marked unsaved and then opened in Open mode through the same
		/// checks as any resource. A null result shows the could-not-load-query message instead.
		/// </summary>
		private void OpenTemporaryResource()
		{
            var resource = _temporaryResources.GetResourceFromRequest(HttpContext.Current.Request);

			if (resource != null)
			{
                var reference = new ResourceReference<Resource>(resource);

                reference.ResourceForWrite.MarkAsUnsaved();

				OpenNewResourcePane(reference, Pelvazo.Web.Core.Resources.ResourceControlType.Open);
			}
			else
                EventManager.Current.ShowSimpleMessageBox(this, CellSetText.Title_CouldNotLoadQuery, CellSetText.Message_CouldNotLoadQuery);
		}

        private void OpenNamedPane()
        {
            string paneName = HttpContext.Current.Request.QueryString[PaneNameParam];
            string paneParameters = HttpContext.Current.Request.QueryString[PaneParametersParam];

            // Unlike Current_LoadPaneRequest, this path never tries to reuse an open pane; the
            // params value may be null when only pane is given.
            OpenNewNonResourcePane(paneName, paneParameters);
        }

        private static bool IsPaneSpecified()
        {
            // Only presence is tested. "?pane=" yields an empty string, not null, so this returns
            // true, the other first-load branches are skipped, and the empty name matches no pane.
            return HttpContext.Current.Request.QueryString[PaneNameParam] != null;
        }

		private void Current_LoadResourceRequest(object sender, ResourceLoadRequestEventArgs e)
		{
		    // Reuse is checked before the single-function rule, so reopening the function that is
		    // already open just switches to its pane instead of raising the error.
		    if (PaneAlreadyOpen(e) || IsSecondFunctionTab(e))
		        return;

		    // A request without a view mode opens in Open mode.
		    OpenNewResourcePane(e.ResourceReference, e.ViewMode ?? Pelvazo.Web.Core.Resources.ResourceControlType.Open);

		    // Runs even when OpenNewResourcePane refused the resource and only showed a message,
		    // so the folder view can close without a replacement pane.
		    CloseFolderIfOpeningChildFolder(sender, e);
		}

        private void Current_LoadPaneRequest(object sender, PaneLoadRequestEventArgs e)
        {
            // Returns early only when an existing pane was found and activated; otherwise a new
            // pane is always created.
            if (SwitchToPaneIfAlreadyOpen(e))
                return;

            OpenNewNonResourcePane(e.PaneName, e.Parameters);
        }

        private static bool SwitchToPaneIfAlreadyOpen(PaneLoadRequestEventArgs e)
        {
            return SwitchToPaneIfAlreadyOpen(e.PaneName, e.Parameters);
        }

        /// <summary>
        /// Returns true only after switching to a matching open pane. A false result, including
        /// every name without a case here, tells the caller to create a new pane.
        /// </summary>
        private static bool SwitchToPaneIfAlreadyOpen(string paneName, string paneParameters)
        {
            switch (paneName)
            {
                case NamedPane.Angular:
                case NamedPane.React:
                    // paneParameters is parsed as OpenPaneInfo. A request carrying its own
                    // ParametersJson (not empty and not the text "null") never reuses a pane
                    // unless it is a SettingsOpenPaneInfo.
                    var requestedPane = paneParameters.PelvazoFromJson<Pelvazo.Web.Core.OpenPaneInfo>();

                    if (!requestedPane.ParametersJson.IsNullOrEmpty() && requestedPane.ParametersJson != "null" && requestedPane is not Pelvazo.Web.Core.Settings.SettingsOpenPaneInfo)
                        return false;

                    PortalPane paneMatchingRequest;

                    // Angular panes match on TemplatePath. React panes match when their
                    // NamespacedComponent equals the requested TemplatePath, which is what
                    // OpenReactPane passes as the component.
                    if (paneName == NamedPane.Angular)
                        paneMatchingRequest = PaneController.Panes.OfType<AngularBootstrapPane>().FirstOrDefault(pane => pane.TemplatePath == requestedPane.TemplatePath);
                    else
                        paneMatchingRequest = PaneController.Panes.OfType<ReactBootstrapPane>().FirstOrDefault(pane => pane.NamespacedComponent == requestedPane.TemplatePath);

                    if (paneMatchingRequest == null)
                        return false;

                    PaneController.SwitchPane(paneMatchingRequest);
                    return true;

                case NamedPane.BrandingSettings:
                    // At most one branding pane is reused: the first one found, with no parameter
                    // check.
                    var paneMatchingRequest2 = PaneController.Panes.OfType<BrandingSettingsBootstrapPane>().FirstOrDefault();

                    if (paneMatchingRequest2 == null)
                        break;

                    PaneController.SwitchPane(paneMatchingRequest2);
                    return true;

                case NamedPane.SolutionUpgrade:
                    // The parameter is a JSON-encoded Guid, the same form OpenSolutionUpgradePane
                    // builds with PelvazoToCleanJson, so one model resource maps to at most one
                    // upgrade pane.
                    var modelResourceToUpgrade = paneParameters.PelvazoFromJson<Guid>();
                    
                    var paneMatchingRequest3 = PaneController.Panes.OfType<SolutionUpgradePane>().FirstOrDefault(pane => pane.ModelResourceId == modelResourceToUpgrade);

                    if (paneMatchingRequest3 == null)
                        break;

                    PaneController.SwitchPane(paneMatchingRequest3);
                    return true;
                
                case NamedPane.BackgroundTasks:
                    // Any open background-tasks pane is reused whatever parameters were requested,
                    // so new parameters are not applied to it.
                    var paneMatchingRequest4 = PaneController.Panes.OfType<BackgroundTasksBootstrapPane>().FirstOrDefault();
                    if (paneMatchingRequest4 == null)
                        break;
                    PaneController.SwitchPane(paneMatchingRequest4);
                    return true;
            }

            return false;
        }

        private static void Current_CreateResourceRequest(object sender, ResourceCreateRequestEventArgs e)
        {
            // Creation bypasses the already-open checks and is keyed by the current PageKey.
            ResourcePaneHelper.OpenNewResourcePane(e.ResourceType, e.ParentId, e.Parameters, PageKey.Current);
        }

		//This is a short term fix to prevent the user from displaying more than one function tab at the same time.
        private bool IsSecondFunctionTab(ResourceLoadRequestEventArgs e)
        {
            // Open panes are matched by the type-name string "ExpressionTemplate", while the
            // request is tested with an `is ExpressionTemplate` check. A match shows an error
            // naming the open pane's title and blocks the new tab.
            var functionPane = PaneController.Panes.OfType<ResourcePane>().FirstOrDefault(pane => pane.ResourceReference.ResourceTypeName == "ExpressionTemplate");

            if (functionPane != null && e.ResourceReference.ResourceForRead is ExpressionTemplate)
            {
                EventManager.Current.InvokeErrorOccurred(this, UserControlText.Error_OneFunctionAtATime, string.Format(UserControlText.Details_OneFunctionAtATime, functionPane.Title));
                return true;
            }

            return false;
        }

        private static bool PaneAlreadyOpen(ResourceLoadRequestEventArgs e)
        {
            // Panes match by resource Id. With a view mode given, only a WebFormsResourcePane has
            // its mode changed before the switch, and other pane types keep their current mode.
            var matchingPane = PaneController.Panes.OfType<ResourcePane>().FirstOrDefault(pane => pane.ResourceReference.Id == e.ResourceReference.Id);

            if (matchingPane != null)
            {
                if (e.ViewMode != null)
                {
                    var webFormsPane = matchingPane as WebFormsResourcePane;

                    if (webFormsPane != null)
                        webFormsPane.ControlInstance.ChangeViewMode(e.ViewMode.Value, false);
                }

                PaneController.SwitchPane(matchingPane);
                return true;
            }

            return false;
        }

        private static void CloseFolderIfOpeningChildFolder(object sender, ResourceLoadRequestEventArgs e)
        {
            // Only a FolderView sender opening a resource whose type name is "Folder" closes
            // itself; opening a folder from any other sender leaves that sender open.
            var folderView = sender as FolderView;

            if (folderView != null && e.ResourceReference.ResourceTypeName == "Folder")
                folderView.InvokeRequestClose();
        }

        private void OpenRequestedResourceOrHomepageIfPossible()
        {
            var page = GetRequestedResourceOrHomepage();

            // No requested resource and no homepage: the welcome pane opens unless the
            // NoWelcomePane switch is enabled.
            if (page == null)
            {
                if (PortalSwitch.NoWelcomePane.Enabled == false)
                    OpenNewPane(new WelcomePane());

                return;
            }

            // A missing resource, or the error placeholder built in
            // GetRequestedResourceOrHomepage, opens nothing here. A missing resource shows a
            // message, and a missing homepage is cleared.
            if (!page.ResourceExists)
            {
                // The MemoryResourceReference placeholder skips this block because its catch
                // already showed a message, so the user sees one box, not two.
                if (!(page is MemoryResourceReference))
                {
                    // The homepage is cleared only when the missing resource is the stored
                    // homepage. A stale ?Resource link to a deleted item shows the message but
                    // leaves the homepage set.
                    if (_profileOptions.ResourceHomepage.Id == page.Id)
                        _profileOptions.ClearHomepage();

                    EventManager.Current.ShowSimpleMessageBox(this, UserControlText.Title_CannotOpenResource, UserControlText.Message_CannotOpenResource);
                }

                return;
            }

            // Missing properties are treated like a failed CanOpen check. The homepage case gets
            // its own message and also clears the homepage.
            if (page.ResourceProperties == null || _securityService.CanOpen(page.ResourceProperties) == false)
            {
                bool pageRequestIsHomepage = _profileOptions.ResourceHomepage.Id == page.Id;
                string messageKey = pageRequestIsHomepage ? UserControlText.Message_HomePageAccessDenied : UserControlText.Message_AccessDenied;

                EventManager.Current.ShowSimpleMessageBox(this, UserControlText.Title_AccessDenied, messageKey);

                if (pageRequestIsHomepage)
                    _profileOptions.ClearHomepage();

                return;
            }

			// OpenNewResourcePane repeats the existence check and adds the usability and
			// organization checks.
			OpenNewResourcePane(page, Pelvazo.Web.Core.Resources.ResourceControlType.Open);
        }

        private IResourceReference GetRequestedResourceOrHomepage()
        {
            // Path resolution runs before the try, so only the reference construction and the
            // homepage lookup are covered by the catch below.
            var resourceIdInRequest = GetCurrentRequestResourceId();

            try
            {
                if (resourceIdInRequest != null)
                    return new ResourceReference<Resource>(resourceIdInRequest.Value);

                var homepageId = _profileOptions.ResourceHomepage.Id;

                // Guid.Empty means no homepage is set, which yields null and leads the caller to
                // the welcome pane.
                if (homepageId != Guid.Empty)
                    return new ResourceReference<Resource>(homepageId);

                return null;
            }
            catch (Exception exception)
            {
                // Falls back to the generic unknown-error text when the exception has no localized
                // message; the placeholder carries the same text as its description.
                string actualMessage = ExceptionExtensions.GetLocalizedMessage(exception) ?? (PageText.Message_UnknownError);
                EventManager.Current.ShowSimpleMessageBox(this, UserControlText.Title_CannotOpenResource, actualMessage);
                return new MemoryResourceReference(new NullResource { Description = new Core.Localization.LocalizableString(actualMessage) });
            }
        }

        private Guid? GetCurrentRequestResourceId()
        {
            // A non-empty ResourcePath wins; an empty one falls back to Resource. With
            // ?ResourcePath=&Resource=abc, "abc" is passed to the path loader.
            var resourceOrPath = StringExtensions.NullIfEmpty(HttpContext.Current.Request.QueryString["ResourcePath"]) ?? HttpContext.Current.Request.QueryString["Resource"];

            return resourceOrPath.IsNotEmpty() ? TryResolvePath(resourceOrPath) : null;
        }

        private Guid? TryResolvePath(string resourcePath)
        {
            try
            {
                // A duplicate path yields null. The caller then treats the request as having no
                // resource and falls back to the homepage if one is set.
                return _resourcePathLoader.ResolvePath(resourcePath, _organization);
            }
            catch (DuplicateResourcePathException)
            {
                return null;
            }
        }
        
        /// <summary>
        /// The checks run in order: existence, usability, organization, download-only, upgrade.
        /// Each failure shows its message and stops.
        /// </summary>
        private void OpenNewResourcePane(IResourceReference resourceReference, Pelvazo.Web.Core.Resources.ResourceControlType viewMode)
        {
            if (!resourceReference.ResourceExists)
            {
                EventManager.Current.ShowSimpleMessageBox(this, UserControlText.Title_CannotOpenResource, UserControlText.Message_CannotOpenResource);
                return;
            }
            
            if (!resourceReference.IsUsable)
            {
                EventManager.Current.ShowSimpleMessageBox(this, UserControlText.Title_AccessDenied, UserControlText.Message_AccessDenied);
                return;
            }

            var resourceProperties = resourceReference.ResourceProperties;

            if (resourceProperties != null)
            {
                PersistedObjectReference<Organization> resourceOrganization = resourceProperties.Policy.Value.Organization;

                // System resources and resources with no owning organization pass. A non-system
                // resource owned by another organization is refused.
                if (!resourceProperties.SystemResource && resourceOrganization.HasValue && resourceOrganization.Id != _organization.Id)
                {
                    EventManager.Current.ShowSimpleMessageBox(this, UserControlText.Title_IncorrectOrganization, UserControlText.Message_IncorrectOrganization);
                    return;
                }
            }
            
            // The download prompt replaces the pane only when viewMode.IsResourceViewMode() holds;
            // other modes of a Blob go on to the pane path.
            if (viewMode.IsResourceViewMode() && IsDownloadOnly(resourceReference))
            {
                OpenBinaryFile(resourceReference.ResourceForRead);
                return;
            }

            // A resource under upgrade gets the upgrade pane, reused if already open, instead of
            // its own pane.
            if (_solutionUpgradeRunningJudge.IsUndergoingUpgrade(resourceReference))
                OpenSolutionUpgradePane(resourceReference);
            else
            {
                OpenNewPane(ResourcePaneHelper.CreateResourcePane(resourceReference, viewMode));

                // Logs only when an ordinary resource pane is opened.
                Serilog.Log.Information("New tab opened for {@Resource}", resourceProperties);
            }
        }

        private static bool IsDownloadOnly(IResourceReference resourceReference)
        {
            var resourceType = resourceReference.ResourceForRead?.GetType();

            // A plain Blob is always download-only. A Blob subclass is download-only only when its
            // view-index entry has no WebForm view of its own, and a null resource is never
            // download-only.
            return resourceType != null && (resourceType == typeof (Blob) || (resourceType.IsSubclassOf(typeof (Blob)) && !ResourceViewIndex.Static[resourceReference.ResourceTypeName].HasOwnWebFormView()));
        }

        private static void OpenSolutionUpgradePane(IResourceReference resourceReference)
        {
            // The Id is encoded with PelvazoToCleanJson, the form the SolutionUpgrade case parses
            // back to a Guid, so an open pane for this resource is reused.
            if (SwitchToPaneIfAlreadyOpen(NamedPane.SolutionUpgrade, resourceReference.Id.PelvazoToCleanJson()))
                return;

            OpenNewPane(new SolutionUpgradePane(resourceReference.Id));
        }

        private void OpenNewNonResourcePane(string paneName, string parameters)
        {
            // Most cases parse the parameter string into the type their pane needs. A name with no
            // case is ignored silently.
            switch (paneName)
            {
                case NamedPane.ResourceSummary:
                    OpenNewPane(new ResourceSummaryBootstrapPane(parameters));
                    break;

                case NamedPane.ResourceResolution:
                    // The view state is built from the Guid list, then saved through the
                    // repository before the wizard pane opens with its key.
                    var viewState = _mapResourcesViewStateFactory.Create(parameters.PelvazoFromJson<List<Guid>>());
					
                    OpenNewPane(new ResolutionWizardPane(parameters, viewState.ViewStateKey), viewState);
                    break;

                case NamedPane.Welcome:
                    OpenNewPane(new WelcomePane());
                    break;

                case NamedPane.SolutionUpgrade:
                    // The active pane is closed first, then the upgrade pane is created and
                    // becomes active.
                    PaneController.ClosePane(PaneController.ActivePane);
                    OpenNewPane(new SolutionUpgradePane(parameters.PelvazoFromJson<Guid>()));
                    break;

                case NamedPane.Angular:
                    OpenAngularPane(parameters.PelvazoFromJson<Pelvazo.Web.Core.OpenPaneInfo>());
                    break;

                case NamedPane.React:
                    OpenReactPane(parameters.PelvazoFromJson<Pelvazo.Web.Core.OpenPaneInfo>());
                    break;

                case NamedPane.BrandingSettings:
                    OpenBrandingSettingsPane();
                    break;

                case NamedPane.Translations:
                    OpenNewPane(new ResourceTranslationPane(parameters.PelvazoFromJson<IEnumerable<Guid>>()));
                    break;

                case NamedPane.ChangeConnections:
                    OpenNewPane(_resolutionPaneFactory.ChangeConnectionsPane(parameters.PelvazoFromJson<List<Guid>>()));
                    break;

                case NamedPane.ReviewCalculations:
                    OpenNewPane(_resolutionPaneFactory.ReviewCalculationsPane(parameters.PelvazoFromJson<List<Guid>>()));
                    break;

                case NamedPane.MapResources:
                    OpenNewPane(_resolutionPaneFactory.MapResourcesPane(parameters.PelvazoFromJson<List<Guid>>()));
                    break;

                case NamedPane.MissingMembers:
                    OpenNewPane(_resolutionPaneFactory.MissingMembersPane(parameters.PelvazoFromJson<List<Guid>>()));
                    break;

                case NamedPane.ValidateResources:
                    OpenNewPane(_resolutionPaneFactory.ValidateResourcesPane(parameters.PelvazoFromJson<List<Guid>>()));
                    break;
                
                case NamedPane.BackgroundTasks:
                    OpenBackgroundTasksPane(parameters);
                    break;
            }
        }

        private void OpenAngularPane(Pelvazo.Web.Core.OpenPaneInfo paneInfo)
        {
            // The icon path is resolved through the content path resolver; the fifth constructor
            // argument is passed as null.
            OpenNewPane(new AngularBootstrapPane(
                            paneInfo.TemplatePath,
                            paneInfo.Title, 
                            _contentPathResolver.ResolvePath(paneInfo.IconPath),
                            paneInfo.IconName,
                            null, 
                            paneInfo.ParametersJson,
                            paneInfo.ClientControlType));
        }

        private void OpenReactPane(Pelvazo.Web.Core.OpenPaneInfo paneInfo)
        {
            // The React constructor takes the title first and TemplatePath fourth, where it
            // becomes the component compared in SwitchToPaneIfAlreadyOpen.
            OpenNewPane(new ReactBootstrapPane(
                paneInfo.Title,
                _contentPathResolver.ResolvePath(paneInfo.IconPath),
                paneInfo.IconName,
                paneInfo.TemplatePath, 
                paneInfo.ParametersJson));
        }

        /// <summary>
        /// Missing or unparsable parameters fall back to default BackgroundTaskPaneParameters. The
        /// bare catch also covers a failing pane constructor, but an exception from the fallback
        /// construction itself propagates.
        /// </summary>
        private static void OpenBackgroundTasksPane(string parameters)
        {
            try
            {
                BackgroundTaskPaneParameters? parsedParameters = parameters is null ? null : parameters.PelvazoFromJson<BackgroundTaskPaneParameters>();
                OpenNewPane(new BackgroundTasksBootstrapPane(parsedParameters ?? new BackgroundTaskPaneParameters()));
            }
            catch
            {
                OpenNewPane(new BackgroundTasksBootstrapPane(new BackgroundTaskPaneParameters()));
            }
        }

        private void OpenBrandingSettingsPane()
        {
            OpenNewPane(_brandingSettingsBootstrapPaneFactory.CreateBootstrapPane());
        }
        
        private void OpenNewPane(PortalPane resourcePane, Pelvazo.Web.Core.Resources.IViewState viewState)
        {
            // Saving first means the key already handed to the pane refers to stored state when
            // the pane becomes active.
            _viewStateRepository.Save(viewState);

            OpenNewPane(resourcePane);
        }
	    
        private static void OpenNewPane(PortalPane resourcePane)
        {
			// Every pane opened here becomes the active one.
			PaneController.CreatePaneAndSwitch(resourcePane);
        }

		#region Binary Files

		/// <summary>
		/// Built in CreateChildControls inside the update panel; only OpenBinaryFile shows it.
		/// </summary>
		private ModalPopupContainer _openBinaryFilePopup;

		private void OpenBinaryFile(Resource resource)
		{
			// A resource that is not a Blob, null included, ends in an ArgumentNullException named
			// for the parameter.
			var binaryResource = resource as Blob;

			if (binaryResource == null)
				throw new ArgumentNullException("resource");

            // The validator runs before any URL is built; if it throws, no prompt appears.
            _downloadableBlobTypeValidator.EnsureBlobSafeForDownload(binaryResource);

            // The Yes option runs this client script, which downloads from the resource's content
            // URL; the second argument of GetContentUrl is passed as null.
            string pushContentCommand = string.Format("Pelvazo.download('{0}');", _resourceContentUrlHelper.GetContentUrl(resource.Id, null));

            // The predefined Cancel option is combined with a custom Yes option added below. The
            // message is formatted with the blob's file name in the current formatting culture.
            var args = new SimpleMessageBoxDisplayArgs
			           {
				           Title = UserControlText.Title_DownloadBlob,
				           Message = string.Format(CurrentCultures.Formatting, UserControlText.Message_DownloadBlob, binaryResource.FileName),
				           PredefinedOptions = SimpleMessageBoxOptions.Cancel,
				           Options = new Dictionary<string, CommandAction>()
			           };

			args.Options[SimpleMessageBoxOptions.Yes.ToString()] = new CommandAction(UserControlText.Label_Yes, pushContentCommand);

			_openBinaryFilePopup.Show(args);
		}
        #endregion
    }
}
