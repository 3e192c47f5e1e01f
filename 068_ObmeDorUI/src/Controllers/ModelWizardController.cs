/*
 * Drives a model-creation wizard by reading and changing one shared ModelWizardResource, which
 * holds the model, data-source, date-pipeline and solution resources between calls. A solution
 * comes either from a downloaded version or from installed content. Both paths reject
 * auto-deployable solutions for users who cannot enable solution editing, and both end in
 * PrepareWizardSolution, which stores the solution, rebuilds the data-source resource and fills in
 * its file settings. Other endpoints name the model, reset date settings, validate the current
 * page and persist resources. The Save methods persist whatever the shared state holds at that
 * moment, so earlier calls such as LoadDatePipelineResource decide what gets written.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Validation;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.OnlineContent;
using GalveDor.Core;
using GalveDor.Core.ContentModels.V2;
using LocalizableString = GarmeFen.Core.Localization.LocalizableString;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// No class-level Lock attribute is set here; only InitializeNameFields declares one, as
    /// exclusive.
    /// </summary>
    [TypeScriptService]
    [ResourceController]
    public class ModelWizardController : Controller
    {
        /// <summary>
        /// Compared with the integer cast of a version's approval status to set the approved flag
        /// passed to SolutionMetadata.
        /// </summary>
        private const int ApprovedApprovalStatus = 802370002;

        /// <summary>
        /// Wizard state shared by most endpoints; methods replace its parts rather than returning
        /// them.
        /// </summary>
        private readonly ModelWizardResource _modelWizardResource;
        private readonly IDataSourceResourceBuilder _dataSourceResourceBuilder;
        private readonly IDatePipelineResourceLoader _datePipelineLoader;
        private readonly IValidator _validator;
        /// <summary>
        /// Rule set for the current wizard page, handed to the validator by ValidatePage.
        /// </summary>
        private readonly ModelWizardResourceRuleSetWrapper _currentPageRuleSet;
        private readonly IResourceRepository _resourceRepository;
        private readonly IUniqueResourceNameGenerator _uniqueResourceNameGenerator;
        private readonly IModelCreationSettingsViewModelFactory _modelCreationSettingsViewModelFactory;
        private readonly ISolutionsProvider _solutionsProvider;
        /// <summary>
        /// Distinct from _modelWizardResource.ModelResource; ModelTimeZoneId and
        /// AddPartnersAsModelOwners act on this instance.
        /// </summary>
        private readonly ModelResource _modelResource;
        private readonly IContentInstaller _contentInstaller;
        private readonly IDataSourceFileSettingPopulator _dataSourceFileSettingPopulator;
        private readonly IOrganization _organization;
        private readonly IModelDatabaseNameGenerator _databaseNameGenerator;
        private readonly IModelViewModelFactory _modelViewModelFactory;
        private readonly IAutoDeployableSolutionProvider _autoDeployableSolutionProvider;
        private readonly ISolutionModificationPermissionChecker _solutionModificationPermissionChecker;
        private readonly IDefaultModelOwnerPopulator _defaultModelOwnerPopulator;
        private readonly IDataSourceFinder _dataSourceFinder;
        private readonly IUserResourceService _resourceService;
        private readonly ISolutionResourceProvider _solutionResourceProvider;
        private readonly ISolutionPackager _solutionPackager;
        private readonly IUserProvider _userProvider;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;

        public ModelWizardController(
            ModelWizardResource modelWizardResource,
            IDataSourceResourceBuilder dataSourceResourceBuilder,
            IDatePipelineResourceLoader datePipelineLoader,
            IValidator validator,
            ModelWizardResourceRuleSetWrapper currentPageRuleSet,
            IResourceRepository resourceRepository,
            IUniqueResourceNameGenerator uniqueResourceNameGenerator,
            IModelCreationSettingsViewModelFactory modelCreationSettingsViewModelFactory,
            ISolutionsProvider solutionsProvider,
            ModelResource modelResource,
            IContentInstaller contentInstaller,
            IDataSourceFileSettingPopulator dataSourceFileSettingPopulator,
            IOrganization organization,
            IModelDatabaseNameGenerator databaseNameGenerator,
            IModelViewModelFactory modelViewModelFactory,
            IAutoDeployableSolutionProvider autoDeployableSolutionProvider,
            ISolutionModificationPermissionChecker solutionModificationPermissionChecker,
            IDefaultModelOwnerPopulator defaultModelOwnerPopulator,
            IDataSourceFinder dataSourceFinder,
            IUserResourceService resourceService,
            ISolutionResourceProvider solutionResourceProvider,
            ISolutionPackager solutionPackager,
            IUserProvider userProvider,
            ILicensedFeaturesProvider licensedFeaturesProvider
        )
        {
            _modelWizardResource = modelWizardResource;
            _dataSourceResourceBuilder = dataSourceResourceBuilder;
            _datePipelineLoader = datePipelineLoader;
            _validator = validator;
            _currentPageRuleSet = currentPageRuleSet;
            _resourceRepository = resourceRepository;
            _uniqueResourceNameGenerator = uniqueResourceNameGenerator;
            _modelCreationSettingsViewModelFactory = modelCreationSettingsViewModelFactory;
            _solutionsProvider = solutionsProvider;
            _modelResource = modelResource;
            _contentInstaller = contentInstaller;
            _dataSourceFileSettingPopulator = dataSourceFileSettingPopulator;
            _organization = organization;
            _databaseNameGenerator = databaseNameGenerator;
            _modelViewModelFactory = modelViewModelFactory;
            _autoDeployableSolutionProvider = autoDeployableSolutionProvider;
            _solutionModificationPermissionChecker = solutionModificationPermissionChecker;
            _defaultModelOwnerPopulator = defaultModelOwnerPopulator;
            _dataSourceFinder = dataSourceFinder;
            _resourceService = resourceService;
            _solutionResourceProvider = solutionResourceProvider;
            _solutionPackager = solutionPackager;
            _userProvider = userProvider;
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }
        /// <summary>
        /// Returns the id of the model held in the wizard state, not of _modelResource.
        /// </summary>
        public Guid ModelResourceId()
        {
            return _modelWizardResource.ModelResource.Id;
        }

        public JsonNetResult<WizardTypeOptionsViewModel> WizardType()
        {
            return JsonNetResult.CreateForTypeScript(new WizardTypeOptionsViewModel(_modelWizardResource, _licensedFeaturesProvider));
        }

        public JsonNetResult<ModelCreationSettingsViewModel> ModelCreationSettings()
        {
            return JsonNetResult.CreateForTypeScript(_modelCreationSettingsViewModelFactory.CreateModelCreationSettingsViewModel());
        }


        /// <summary>
        /// Builds a data source without a solution, then sets Solution to Maybe.None so a solution
        /// chosen earlier does not remain attached.
        /// </summary>
        public async Task CreateDataSourceResource(string dataSourcePackageId)
        {
            await InnerCreateDataSourceResource(dataSourcePackageId, CancellationToken.None);
            _modelWizardResource.Solution = Maybe.None<SolutionResource>();
        }

        /// <summary>
        /// Deploys a specific version of a solution and loads it as the wizard's SolutionResource.
        /// </summary>
        public async Task DeploySolutionVersion(string solutionKey, string dataSourcePackageId, string solutionVersion, bool isReleased)
        {
            // new Version throws for text it cannot parse; for example "1.2.3" parses, while "abc"
            // fails before any download starts.
            var version = new Version(solutionVersion);
            var contentVersionId = new ContentVersionId(solutionKey, version);

            // The second argument is true unless the testing-solutions switch is enabled.
            var downloadedContent = await _solutionResourceProvider.DownloadContent(contentVersionId, !SolutionUpgradeSwitch.SolutionUpgradeUseTestingSolutions.Enabled);
            // The content is unpacked before the permission check because the check needs
            // ContentSolutionName from the unpacked solution.
            var solutionResource = _solutionPackager.Unpack(downloadedContent.Content);
            if (_autoDeployableSolutionProvider.IsAutoDeployableSolution(solutionResource.ContentSolutionName) && !_solutionModificationPermissionChecker.CanEnableSolutionEditing(_organization, _userProvider.User))
            {
                throw new InvalidOperationException("Not enough permission to manually deploy auto-deployable solutions.");
            }
            // The metadata comes from the downloaded JSON. The approved flag is true only when the
            // status equals ApprovedApprovalStatus.
            var solutionMetadata = new SolutionMetadata(
                downloadedContent.ContentMetadataJson.ContentKey,
                new Version(downloadedContent.VersionMetadataJson.Version),
                (int)downloadedContent.VersionMetadataJson.ApprovalStatus == ApprovedApprovalStatus,
                downloadedContent.ContentMetadataJson.Name
            );

            // No cancellation is offered; CancellationToken.None flows through to the data-source
            // builder and the file-setting populator.
            await PrepareWizardSolution(dataSourcePackageId, solutionResource, solutionMetadata, CancellationToken.None);
        }

        /// <summary>
        /// Installs the selected solution if necessary, unpacks it into a <see cref="SolutionResource"/> and loads it as the wizard's SolutionResource.
        /// If the solution is already installed, the solution will not be updated, even if there is a new version available.
        /// </summary>
        public async Task DeployAvailableSolution(Guid solutionId, string dataSourcePackageId)
        {
            // A custom solution with this id is used directly; only when GetCustomSolution yields
            // null is the content installer awaited for an id.
            var translationsId = _solutionsProvider.GetCustomSolution(solutionId)?.Id
                                 ?? await _contentInstaller.InstallIfNecessary(solutionId);
            await DeploySolution((Guid)translationsId, dataSourcePackageId);
        }

        public async Task DeploySolution(Guid solutionId, string dataSourcePackageId)
        {
            // Works only with content already installed; no newer version is fetched here.
            var installedContent = _solutionsProvider.GetSolutionContent(solutionId);
            if (_autoDeployableSolutionProvider.IsAutoDeployableSolution(installedContent.ContentData.ContentSolutionName) && !_solutionModificationPermissionChecker.CanEnableSolutionEditing(_organization, _userProvider.User))
            {
                throw new InvalidOperationException("Not enough permission to manually deploy auto-deployable solutions.");
            }
            
            // Metadata is built only when the installed content carries it; otherwise null goes on
            // to PrepareWizardSolution.
            var solutionMetadata = installedContent.InstalledContentMetadata is { } contentMetadata
                ? new SolutionMetadata(
                    contentMetadata.ContentMetadata.ContentKey,
                    new Version(contentMetadata.VersionMetadata.Version),
                    (int)contentMetadata.VersionMetadata.ApprovalStatus == ApprovedApprovalStatus,
                    contentMetadata.ContentMetadata.Name
                )
                : null;
            await PrepareWizardSolution(
                dataSourcePackageId,
                (SolutionResource)installedContent.ContentData.Clone(),
                solutionMetadata,
                CancellationToken.None
            );
        }

        private async Task PrepareWizardSolution(
            string dataSourcePackageId,
            SolutionResource solution,
            SolutionMetadata? solutionMetadata,
            CancellationToken cancellationToken)
        {
            // The solution must be stored first, before any await, so the wizard state already
            // refers to it while the data source is rebuilt.
            _modelWizardResource.Solution = (Maybe<SolutionResource>)solution;
            await InnerCreateDataSourceResource(dataSourcePackageId, cancellationToken);
            // Must run after InnerCreateDataSourceResource, because it fills in the
            // DataSourceResource that call has just replaced.
            await _dataSourceFileSettingPopulator.PopulateAsync(solution, _modelWizardResource.DataSourceResource, cancellationToken);
            // Stored last. If an earlier await throws, Solution is already replaced but the
            // previous SolutionMetadata is left in place.
            _modelWizardResource.SolutionMetadata = (Maybe<SolutionMetadata>)solutionMetadata;
        }

        private async Task InnerCreateDataSourceResource(string dataSourcePackageId, CancellationToken cancellationToken)
        {
            // A persisted data source from an earlier call is deleted before a new one is built;
            // an unsaved one is just replaced in memory.
            if (_modelWizardResource.DataSourceResource != null && _modelWizardResource.DataSourceResource.IsPersisted)
            {
                _resourceRepository.Delete(_modelWizardResource.DataSourceResource);
            }

            var dataSourceResource = await _dataSourceResourceBuilder.CreateDataSourceResource(new DataSourcePackageId(dataSourcePackageId),cancellationToken);

            // The new data source sits under an existing data source when ParentDataSourceId is
            // set, otherwise directly under the wizard's model.
            dataSourceResource.Parent = _modelWizardResource.ParentDataSourceId != null
                ? GetParentDataSourceResource(_modelWizardResource.ParentDataSourceId)
                : _modelWizardResource.ModelResource;

            _modelWizardResource.DataSourceResource = dataSourceResource;
        }

        private Resource GetParentDataSourceResource(DomainObjectId parentDataSourceId)
        {
            // Looks up the data source state by its domain id, then loads the matching resource
            // for writing through the ResourceId it holds.
            var dataSourceState = _dataSourceFinder.FindDataSourceById(parentDataSourceId);
            return _resourceService.GetForWrite<DataSourceResource>(dataSourceState.ResourceId);
        }

        public void SaveDatePipelineResource()
        {
            // Persists the date pipeline placed in the wizard state, usually by
            // LoadDatePipelineResource.
            _resourceRepository.SaveOrCreate(_modelWizardResource.DatePipelineResource);
        }

        public void SaveModelResource()
        {
            // Creates or updates the wizard's model resource in the repository.
            _resourceRepository.SaveOrCreate(_modelWizardResource.ModelResource);
        }

        public void LoadDatePipelineResource()
        {
            _modelWizardResource.DatePipelineResource = _datePipelineLoader.LoadDatePipeline();
            // The cast requires the loaded pipeline's loader to be a FromDateSettingsLoaderState;
            // any other non-null loader type throws InvalidCastException.
            var dateSettings = ((FromDateSettingsLoaderState)_modelWizardResource.DatePipelineResource.Data.Loader).DateSettings;
            // Overwrites the loaded values with defaults, so each call resets the date range and
            // format regardless of what was stored.
            dateSettings.FirstDay = DateSettings.DefaultFirstDay;
            dateSettings.LastDay = DateSettings.DefaultLastDay;
            dateSettings.LastDayIsRelative = DateSettings.DefaultLastDayIsRelative;
            dateSettings.LastDayYearOffset = DateSettings.DefaultLastDayYearOffset;
            dateSettings.DateFormatString = "dd MMM yyyy";
        }

        /// <summary>
        /// Exclusive lock, because this method rewrites the model's parent and names.
        /// </summary>
        [Lock(LockType.Exclusive)]
        public void InitializeNameFields(string defaultName)
        {
            // When the solution-folder switch is on and the model already exists, the method
            // returns at once and the existing names stay unchanged.
            if (ModellerSwitch.ModelWizardSolutionFolder.Enabled && _modelWizardResource.ModelCreated)
            {
                return;
            }

            // The parent is set before the name is generated, so the generator receives the model
            // at its chosen location.
            _modelWizardResource.ModelResource.Parent = _modelWizardResource.ModelLocation;
            var uniqueName = _uniqueResourceNameGenerator.GenerateUniqueName(_modelWizardResource.ModelResource, defaultName);

            _modelWizardResource.ModelResource.Name = new LocalizableString(uniqueName);
            // The display name and the model data name share the same unique name. The database
            // name is derived from it together with the model location and organization.
            _modelWizardResource.ModelResource.Data.Name = new ModelName(new LocalizableString(uniqueName), new DatabaseName(_databaseNameGenerator.DerivedDatabaseName(uniqueName, _modelWizardResource.ModelLocation, _organization)));
        }


        public JsonNetResult<ValidationViewModel> ValidatePage()
        {
            // ToList makes the validator's results complete before they go into the view model.
            return JsonNetResult.Create(new ValidationViewModel(_validator.Validate(_currentPageRuleSet, CancellationToken.None).ToList()));
        }

        public void SaveDataSourceResource()
        {
            // Persists the data source built by InnerCreateDataSourceResource; its parent was set
            // when it was built.
            _resourceRepository.SaveOrCreate(_modelWizardResource.DataSourceResource);
        }

        public JsonNetResult<string> ModelTimeZoneId()
        {
            // Builds the full model view model from _modelResource just to read its TimeZoneId.
            var model = _modelViewModelFactory.Create(_modelResource);
            return JsonNetResult.CreateForTypeScript(model.TimeZoneId);
        }

        public void AddPartnersAsModelOwners()
        {
            // && short-circuits, so AddPartners is not called while default owners are disabled.
            // SystemSave runs only when AddPartners returns true.
            if (!ModellerSwitch.DisableDefaultModelOwners.Enabled && _defaultModelOwnerPopulator.AddPartners(_modelResource))
            {
                _resourceRepository.SystemSave(_modelResource);
            }
        }
    }
}
