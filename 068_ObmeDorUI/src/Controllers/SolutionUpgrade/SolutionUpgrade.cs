using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Http;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.OnlineContent;
using GalveDor.Core.ContentModels.V2;
using Folder = GarmeFen.Core.Resources.Folder;
using LocalizableString = GarmeFen.Core.Localization.LocalizableString;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    [InstancePerDependency]
    public partial class SolutionUpgrade : ISolutionUpgrade, ISolutionUpgradeFolder
    {
        /// <summary>
        /// Root container that SetCubeConnections uses to build a per-model scope.
        /// </summary>
        private ILifetimeScope parentScope;
        /// <summary>
        /// Used for every search and write-fetch in this class, including resolving folders and
        /// models by id.
        /// </summary>
        private IInsecureResourceService insecureResourceService;
        private global::Serilog.ILogger logger;
        private ISolutionImportResourceInitializer solutionImportResourceInitializer;
        private ObmeDor.UI.Helper.IModelServersProvider modelServersProvider;
        private ISolutionImport solutionImport;
        /// <summary>
        /// Holds per-folder DeploymentData (the last DeploymentInfo plus the current state);
        /// DeploySolution branches on it and UpdateState/CompleteDeployment overwrite it.
        /// </summary>
        private ISolutionDeploymentDataStore solutionDeploymentDataStore;
        private IModelProcessArtifactCopier modelProcessArtifactCopier;
        /// <summary>
        /// Source of "now" for the six-hour processing override and for the LastModified stamps on
        /// process configurations.
        /// </summary>
        private NodaTime.IClock clock;
        private IResourceTreeSynchronizer resourceTreeSynchronizer;
        private ISolutionResourceProvider solutionResourceProvider;
        private ISolutionDeployment solutionDeployment;
        private IClientMessageSender clientMessageSender;
        private Controllers.Helper.Solution.ISolutionPackager solutionPackager;
        private IResourceRepository resourceRepository;
        private IAutoDeployableSolutionProvider autoDeployableSolutionProvider;
        private IReadOnlySolutionAccess readOnlySolutionAccess;
        private ICopyResourceTransactionBuilder copyResourceTransactionBuilder;
        private IMoveResourceTransactionBuilder moveResourceTransactionBuilder;
        private ISolutionUpgradeDataSourceConfigurer solutionUpgradeDataSourceConfigurer;
        private ISolutionUpgradeDatePipelineConfigurer solutionUpgradeDatePipelineConfigurer;
        private ISolutionUpgradeCompleter solutionUpgradeCompleter;
        private ISolutionUpgradeRoleOverrider solutionUpgradeRoleOverrider;
        private ISolutionUpgradeScopedActions solutionUpgradeScopedActions;
        private ISolutionImportFolderFactory solutionImportFolderFactory;
        private IResourceAncestryService resourceAncestry;
        private ResourceHistoryRepository resourceHistoryRepository;
        private ILicensedFeaturesProvider licensedFeaturesProvider;

        /// <summary>
        /// Only stores the injected services; nothing is called until a Run* method is invoked.
        /// </summary>
        public SolutionUpgrade(ILifetimeScope parentScope, IInsecureResourceService insecureResourceService, global::Serilog.ILogger logger, ISolutionImportResourceInitializer solutionImportResourceInitializer, ObmeDor.UI.Helper.IModelServersProvider modelServersProvider, ISolutionImport solutionImport, ISolutionDeploymentDataStore solutionDeploymentDataStore, IModelProcessArtifactCopier modelProcessArtifactCopier, NodaTime.IClock clock, IResourceTreeSynchronizer resourceTreeSynchronizer, ISolutionResourceProvider solutionResourceProvider, ISolutionDeployment solutionDeployment, IClientMessageSender clientMessageSender, Controllers.Helper.Solution.ISolutionPackager solutionPackager, IResourceRepository resourceRepository, IAutoDeployableSolutionProvider autoDeployableSolutionProvider, IReadOnlySolutionAccess readOnlySolutionAccess, ICopyResourceTransactionBuilder copyResourceTransactionBuilder, IMoveResourceTransactionBuilder moveResourceTransactionBuilder, ISolutionUpgradeDataSourceConfigurer solutionUpgradeDataSourceConfigurer, ISolutionUpgradeDatePipelineConfigurer solutionUpgradeDatePipelineConfigurer, ISolutionUpgradeCompleter solutionUpgradeCompleter, ISolutionUpgradeRoleOverrider solutionUpgradeRoleOverrider, ISolutionUpgradeScopedActions solutionUpgradeScopedActions, ISolutionImportFolderFactory solutionImportFolderFactory, IResourceAncestryService resourceAncestry, ResourceHistoryRepository resourceHistoryRepository, ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            this.parentScope = parentScope;
            this.insecureResourceService = insecureResourceService;
            this.logger = logger;
            this.solutionImportResourceInitializer = solutionImportResourceInitializer;
            this.modelServersProvider = modelServersProvider;
            this.solutionImport = solutionImport;
            this.solutionDeploymentDataStore = solutionDeploymentDataStore;
            this.modelProcessArtifactCopier = modelProcessArtifactCopier;
            this.clock = clock;
            this.resourceTreeSynchronizer = resourceTreeSynchronizer;
            this.solutionResourceProvider = solutionResourceProvider;
            this.solutionDeployment = solutionDeployment;
            this.clientMessageSender = clientMessageSender;
            this.solutionPackager = solutionPackager;
            this.resourceRepository = resourceRepository;
            this.autoDeployableSolutionProvider = autoDeployableSolutionProvider;
            this.readOnlySolutionAccess = readOnlySolutionAccess;
            this.copyResourceTransactionBuilder = copyResourceTransactionBuilder;
            this.moveResourceTransactionBuilder = moveResourceTransactionBuilder;
            this.solutionUpgradeDataSourceConfigurer = solutionUpgradeDataSourceConfigurer;
            this.solutionUpgradeDatePipelineConfigurer = solutionUpgradeDatePipelineConfigurer;
            this.solutionUpgradeCompleter = solutionUpgradeCompleter;
            this.solutionUpgradeRoleOverrider = solutionUpgradeRoleOverrider;
            this.solutionUpgradeScopedActions = solutionUpgradeScopedActions;
            this.solutionImportFolderFactory = solutionImportFolderFactory;
            this.resourceAncestry = resourceAncestry;
            this.resourceHistoryRepository = resourceHistoryRepository;
            this.licensedFeaturesProvider = licensedFeaturesProvider;
        }

        /// <summary>
        /// Entry point for deploying the latest published package of a solution into the
        /// organization's public folder.
        /// </summary>
        public Task<ISolutionUpgradeResponse> RunDeployFromSolution(User contextUser, IModulesToDeploy modules, string solutionId, ISolutionNamesProvider solutionNamesProvider, ForceUpgrade forceUpgrade, PostUpgradeProcedure postUpgradeProcedure, Organization organization)
        {
            // Auto-deployable solutions are treated as read-only, which both narrows the folder
            // lookup and restricts access levels later.
            var isReadOnly = autoDeployableSolutionProvider.IsAutoDeployableSolution(solutionId);
            var parentFolder = organization.PublicFolder;
            // The configured folder name is used only when a new folder must be created; an
            // existing folder is renamed later, inside Upgrade, and only when the rename switch is
            // on.
            var folder = GetOrCreateSolutionFolder(parentFolder, solutionId, solutionNamesProvider.SolutionFolderName.Value, isReadOnly, modules);
            // No model resource id is passed, so later steps locate the single model under the
            // folder by searching.
            return RunDeployFromLatestSolution(contextUser, folder, modules, solutionId, solutionNamesProvider, forceUpgrade: forceUpgrade, postUpgradeProcedure, organization, isReadOnly, null);
        }

        /// <summary>
        /// Deploys one specific content version, downloading it first and then funnelling into the
        /// shared private overload.
        /// </summary>
        public async Task<ISolutionUpgradeResponse> RunDeployFromSolutionVersion(User contextUser, Folder solutionFolder, IModulesToDeploy modules, ContentVersionId solution, ISolutionNamesProvider solutionNamesProvider, ForceUpgrade forceUpgrade, PostUpgradeProcedure postUpgradeProcedure, Organization organization, bool isReadOnly, Guid? modelResourceId = null)
        {
            var downloadedContent = await solutionResourceProvider.DownloadContent(solution, !SolutionUpgradeSwitch.SolutionUpgradeUseTestingSolutions.Enabled).ConfigureAwait(false);
            // The downloaded package's id is the solution id used for metadata, lookup of the
            // all-user-access setting, and folder lookup during restarts.
            return await RunDeployFromSolution(contextUser, solutionFolder, modules, solution.Id, solutionNamesProvider, forceUpgrade, postUpgradeProcedure, organization, isReadOnly, modelResourceId, downloadedContent);
        }

        /// <summary>
        /// Deploys raw bytes as a debug solution: all modules, a folder called "DebugSolution"
        /// (used both as solution id and name), and a forced upgrade that processes the published
        /// model.
        /// </summary>
        public Task<ISolutionUpgradeResponse> RunDeployFromDebugSolution(User contextUser, byte[] content, Organization organization, bool readOnly, bool enableAllUserAccessOnRoles)
        {
            var modules = new AllModules();
            var folderName = "DebugSolution";
            // The lookup runs as non-read-only regardless of readOnly, so an existing debug folder
            // is matched whether or not editing is disabled on its model.
            var solutionFolder = GetOrCreateSolutionFolder(organization.PublicFolder, folderName, folderName, false, modules);
            // Synthesizes the download wrapper so the same metadata construction used for real
            // downloads can be applied to the debug bytes.
            var solutionContent = new DownloadContentVersion
            {
                Content = content, ContentMetadataJson = new ContentMetadata { Name = "Debug Solution" }, VersionMetadataJson = new ContentVersionMetadata { ApprovalStatus = ContentVersionApprovalStatus.Approved, Version = "1.0" }
            };
            // Version "1.0" parses to major 1, minor 0, and the approval flag is true because the
            // status was set to Approved just above.
            var solutionMetadata = new SolutionMetadata(folderName, new Version(solutionContent.VersionMetadataJson.Version), solutionContent.VersionMetadataJson.ApprovalStatus == ContentVersionApprovalStatus.Approved, solutionContent.ContentMetadataJson.Name);
            // readOnly only controls the RestrictAccessLevels applied after deployment;
            // ForceUpgrade(true) means a complete folder is always upgraded even if hash, modules
            // and version all match.
            return solutionDeployment.EnterDeployment<ISolutionUpgradeResponse>(solutionFolder, () => DeploySolution(contextUser, solutionFolder, modules, new SolutionNamesProvider(new SolutionInfo("Debug", "Debug Solution")), new ForceUpgrade(true), new RestrictAccessLevels(readOnly), PostUpgradeProcedure.ProcessOnPublishedModel, solutionMetadata, solutionContent.Content, organization, enableAllUserAccessOnRoles, null), TimedOut, TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Downloads the newest package for the solution id, then shares the deployment path with
        /// the version-specific entry point.
        /// </summary>
        public async Task<ISolutionUpgradeResponse> RunDeployFromLatestSolution(User contextUser, Folder solutionFolder, IModulesToDeploy modules, string solutionId, ISolutionNamesProvider solutionNamesProvider, ForceUpgrade forceUpgrade, PostUpgradeProcedure postUpgradeProcedure, Organization organization, bool isReadOnly, Guid? modelResourceId)
        {
            // With the testing switch on, testing builds are accepted alongside released ones;
            // otherwise only released content is downloaded.
            var downloadedContent = await solutionResourceProvider.DownloadContent(solutionId, SolutionUpgradeSwitch.SolutionUpgradeUseTestingSolutions.Enabled ? ContentStatus.TestingOrReleased : ContentStatus.ReleasedOnly).ConfigureAwait(false);
            return await RunDeployFromSolution(contextUser, solutionFolder, modules, solutionId, solutionNamesProvider, forceUpgrade, postUpgradeProcedure, organization, isReadOnly, modelResourceId, downloadedContent);
        }

        /// <summary>
        /// Shared tail of the download-based entry points: builds metadata from the downloaded
        /// version info and enters the guarded deployment.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> RunDeployFromSolution(User contextUser, Folder solutionFolder, IModulesToDeploy modules, string solutionId, ISolutionNamesProvider solutionNamesProvider, ForceUpgrade forceUpgrade, PostUpgradeProcedure forceProcess, Organization organization, bool isReadOnly, Guid? modelResourceId, DownloadContentVersion downloadedContent)
        {
            // This runs outside DeploySolution's try block, so a version string that
            // System.Version cannot parse throws straight to the caller instead of becoming an
            // error response.
            var newSolutionMetadata = new SolutionMetadata(solutionId, new Version(downloadedContent.VersionMetadataJson.Version), downloadedContent.VersionMetadataJson.ApprovalStatus == ContentVersionApprovalStatus.Approved, downloadedContent.ContentMetadataJson.Name);
            var restrictAccess = new RestrictAccessLevels(isReadOnly);
            // Whether roles get all-user access is decided per solution id by the auto-deploy
            // provider, not by the caller.
            var shouldEnableAllUserAccess = autoDeployableSolutionProvider.ShouldEnableAllUserAccessOnRoles(solutionId);
            return await solutionDeployment.EnterDeployment<ISolutionUpgradeResponse>(solutionFolder, () => DeploySolution(contextUser, solutionFolder, modules, solutionNamesProvider, forceUpgrade, restrictAccess, forceProcess, newSolutionMetadata, downloadedContent.Content, organization, shouldEnableAllUserAccess, modelResourceId), TimedOut, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
        }

        /// <summary>
        /// Fresh import path. It marks the folder ImportInProgress first so that a crash mid-import
        /// is later handled by deleting the folder and importing again.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> Import(Folder folder, IModulesToDeploy modules, SolutionResource solution, RestrictAccessLevels restrictAccessLevel, DeploymentInfo deploymentInfo, ISolutionNamesProvider namesProvider, SolutionMetadata solutionMetadata, IOrganization organization, bool shouldEnableAllUserAccess)
        {
            logger.Debug("Starting solution import");
            UpdateState(folder, new ImportInProgress(deploymentInfo));
            // GetDefaultModelServer throws when the organization has no visible model server; by
            // then the state already reads ImportInProgress, so the next run restarts the import.
            deploymentInfo.DataSourceFileVersions = await ImportPackage(new SolutionUpgradeImportContext(folder, GetDefaultModelServer(organization), solution, modules, namesProvider, solutionMetadata, shouldEnableAllUserAccess));
            // Initializes the newly imported resources and applies read-only restrictions before
            // the optional pipeline load and completion.
            await ConfigureImportedResources(folder, restrictAccessLevel, organization.Id);
            if (ModellerCoreSwitch.EnumPipelines.Enabled)
            {
                // FindModelResource requires exactly one model under the folder: none throws with
                // a message, more than one throws from SingleOrDefault.
                await solutionUpgradeScopedActions.LoadEnumPipelines(FindModelResource(folder), PipelineResources(folder), System.Threading.CancellationToken.None);
            }

            // Only reached when every step above succeeded; CompleteDeployment stores the
            // DeploymentInfo, including the data-source hashes just recorded.
            CompleteDeployment(folder, deploymentInfo);
            return new SolutionUpgradeSuccessResponse("Successfully imported solution");
        }

        /// <summary>
        /// Runs the package import into importContext.ImportFolder, then returns the data-source
        /// hashes found in that same folder for the caller to store on DeploymentInfo.
        /// </summary>
        private async Task<Dictionary<string, string>> ImportPackage(SolutionUpgradeImportContext importContext)
        {
            logger.Information("Importing solution resources");
            await solutionImport.Import(importContext);
            return RecordEmbeddedFileHashes(importContext.ImportFolder);
        }

        /// <summary>
        /// Maps each data source's default-culture name to its stored file's content hash, skipping
        /// sources without a file. Example: sources "Sales" (with file) and "Costs" (no file) give
        /// a single entry, "Sales" → its hash.
        /// </summary>
        private Dictionary<string, string> RecordEmbeddedFileHashes(Folder folder)
        {
            // Materialized once so the duplicate check and the hashing loop work on the same set
            // without searching twice.
            var dataSources = DataSourceResources(folder).ToArray();
            // Done first so the Dictionary.Add below cannot fail on a repeated name.
            ThrowIfDataSourcesHaveDuplicateNames(dataSources);
            var dataSourceFiles = new Dictionary<string, string>();
            foreach (var dataSource in dataSources)
            {
                var streamProvider = dataSource.StoredFile;
                if (streamProvider.HasFile)
                    dataSourceFiles.Add(dataSource.Name.DefaultCultureValue, streamProvider.ContentHash);
            }

            return dataSourceFiles;
        }

        /// <summary>
        /// Throws NotSupportedException naming the first default-culture name held by more than one
        /// data source. GroupBy uses the default string comparer, so "Sales" twice throws while
        /// "Sales" and "sales" do not.
        /// </summary>
        private static void ThrowIfDataSourcesHaveDuplicateNames(IEnumerable<DataSourceResource> dataSourceResources)
        {
            foreach (var group in dataSourceResources.GroupBy(ds => ds.Name.DefaultCultureValue))
            {
                if (group.CountExceeds(1))
                    throw new NotSupportedException("Data source names must be unique in the model, duplicate: " + group.Key);
            }
        }

        /// <summary>
        /// Deploys caller-supplied package bytes under rootFolder using caller-supplied metadata
        /// and access levels; all-user access is never enabled and no model id is given.
        /// </summary>
        public Task<ISolutionUpgradeResponse> RunDeployFromSolutionBinaries(User contextUser, Folder rootFolder, byte[] solutionData, IModulesToDeploy modules, ISolutionNamesProvider namesProvider, ForceUpgrade forceUpgrade, RestrictAccessLevels restrictAccessLevel, PostUpgradeProcedure forceProcess, Organization organization, SolutionMetadata solutionMetadata)
        {
            // Looks up with isReadOnly true, so only a folder whose model has solution editing
            // disabled is reused; the name for a new folder comes from SolutionName rather than
            // SolutionFolderName.
            var solutionFolder = GetOrCreateSolutionFolder(rootFolder, solutionMetadata.Id, namesProvider.SolutionName.Value, true, modules);
            return solutionDeployment.EnterDeployment<ISolutionUpgradeResponse>(solutionFolder, () => DeploySolution(contextUser, solutionFolder, modules, namesProvider, forceUpgrade, restrictAccessLevel, forceProcess, solutionMetadata, solutionData, organization, false, null), TimedOut, TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Core deployment run under EnterDeployment. It executes as the system user inside a fake
        /// HTTP context for the organization. It compares stored and new deployment data and
        /// dispatches on the stored state. Any exception, including those from the awaited branch
        /// task, is logged, broadcast as a failure event and returned as an error response carrying
        /// the exception message.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> DeploySolution(User contextUser, Folder solutionFolder, IModulesToDeploy modules, ISolutionNamesProvider namesProvider, ForceUpgrade forceUpgrade, RestrictAccessLevels restrictAccessLevel, PostUpgradeProcedure forceProcess, SolutionMetadata solutionMetadata, byte[] solutionData, Organization organization, bool enableAllUserAccessOnRoles, Guid? modelResourceId)
        {
            using (new SystemUserContext())
            using (new FakeOrgHttpContext(contextUser, organization))
                try
                {
                    // The solution folder's parent is cast to Folder and used as the location for
                    // the sibling upgrade folder and for restarted imports.
                    var rootFolder = (Folder)solutionFolder.Parent;
                    // A specified-modules request is stored as its module list; an all-modules
                    // request is stored as the shared DeploymentInfo.AllModules value.
                    var modulesToDeploy = modules.Match(specifiedModules => specifiedModules.Modules.ToList(), allModules => DeploymentInfo.AllModules);
                    var solution = solutionPackager.Unpack(solutionData);
                    // The hash of the raw package bytes is what lets the complete branch recognise
                    // an identical redeployment.
                    var contentHash = ContentHash(solutionData);
                    var newDeploymentInfo = new DeploymentInfo(contentHash, modulesToDeploy);
                    // Read once; its Info is the previous deployment used in the up-to-date
                    // comparison, and its State selects the branch below.
                    var deploymentData = solutionDeploymentDataStore.Get(solutionFolder);
                    logger.ForContext("PreviousDeploymentInfo", deploymentData.Info, true).ForContext("CurrentDeploymentInfo", newDeploymentInfo, true).Information("Deploying {SolutionName} to {FolderPath}", solution.ContentSolutionName, resourceAncestry.ResourcePath(solutionFolder.Properties));

                    // Each branch returns a Task; awaiting it inside the try block is what routes
                    // failures from the branch into the catch below.
                    return await deploymentData.State.Match(
                        uninitialized =>
                        {
                            // Nothing has been deployed into this folder yet, so the package is
                            // imported straight into it.
                            logger.Information("Performing a fresh import since the folder being imported into is in an uninitialized state");
                            return Import(solutionFolder, modules, solution, restrictAccessLevel, newDeploymentInfo, namesProvider, solutionMetadata, organization, enableAllUserAccessOnRoles);
                        },
                        importInProgress =>
                        {
                            logger.Information("Removing previous folder and then performing a fresh import because the folder has been left in an importing state");
                            // The half-imported folder is discarded as a whole before starting
                            // over.
                            resourceRepository.Delete(solutionFolder);
                            // Re-resolves the folder by solution id; if a new one must be created
                            // it reuses the old folder's name and read-only flag.
                            var newFolder = GetOrCreateSolutionFolder(rootFolder, solutionMetadata.Id, solutionFolder.Name.DefaultCultureValue, solutionFolder.IsReadOnly, modules);
                            return Import(newFolder, modules, solution, restrictAccessLevel, newDeploymentInfo, namesProvider, solutionMetadata, organization, enableAllUserAccessOnRoles);
                        },
                        upgradeInProgress =>
                        {
                            logger.Information("Removing previously attempted upgrade folder and then performing a fresh upgrade because the folder has been left in an upgrading state");
                            // The upgrade folder is found by the name recorded in the state among
                            // the root's direct children; null means it was never created, and
                            // more than one match throws.
                            var existingNewFolder = ExistingFolderOrNull(upgradeInProgress.NewFolderName, rootFolder);
                            DeleteFolder(existingNewFolder);
                            // The upgrade restarts from the still-intact existing folder,
                            // producing a new timestamped folder.
                            return Upgrade(solutionFolder, modules, solution, rootFolder, restrictAccessLevel, forceProcess, newDeploymentInfo, namesProvider, solutionMetadata, organization, modelResourceId, enableAllUserAccessOnRoles);
                        },
                        replaceOldSolution =>
                        {
                            logger.Information("Previously failed to replace existing model");
                            // A clone id is recorded only by the temporary-folder path, so the
                            // leftover clone is removed only when one may exist.
                            if (replaceOldSolution.CloneTempFolderId != null)
                            {
                                var cloneTempFolder = GetResourceById<Folder>(replaceOldSolution.CloneTempFolderId.Value);
                                DeleteFolder(cloneTempFolder);
                            }

                            var oldFolder = GetResourceById<Folder>(replaceOldSolution.OldFolderId);
                            var newFolder = GetResourceById<Folder>(replaceOldSolution.NewFolderId);
                            // Without the configured folder there is nothing to paste, so a full
                            // upgrade is run again using the newly supplied package.
                            if (newFolder == null)
                            {
                                logger.Information("Unable to find configured solution from prior failed deployment (possibly deleted), rerunning upgrade");
                                return Upgrade(solutionFolder, modules, solution, rootFolder, restrictAccessLevel, forceProcess, newDeploymentInfo, namesProvider, solutionMetadata, organization, modelResourceId, enableAllUserAccessOnRoles);
                            }

                            // This resume uses the DeploymentInfo saved in the state rather than
                            // newDeploymentInfo, so it completes the earlier package's replacement
                            // and does not apply the bytes supplied now.
                            if (ModellerSwitch.SolutionUpgradeSkipTemporaryFolder.Enabled)
                                return ReplaceExistingSolution(oldFolder, newFolder, replaceOldSolution.ExistingModelProcessed, restrictAccessLevel, forceProcess, replaceOldSolution.DeploymentInfo, modelResourceId);
                            return ReplaceExistingSolutionWithTemporary(oldFolder, newFolder, replaceOldSolution.ExistingModelProcessed, restrictAccessLevel, forceProcess, replaceOldSolution.DeploymentInfo, modelResourceId);
                        },
                        async cleanUpTempFolder =>
                        {
                            // The paste already happened; only the new folder still has to go
                            // before the model is finalized.
                            logger.Information("Previously failed to clean up temp folder");
                            var existingFolder = GetResourceById<Folder>(cleanUpTempFolder.OldFolderId);
                            var newFolder = GetResourceById<Folder>(cleanUpTempFolder.NewFolderId);
                            DeleteFolder(newFolder);
                            // As in the replace branch, the stored DeploymentInfo from the earlier
                            // attempt is the one completed here.
                            return await FinalizeModel(existingFolder, cleanUpTempFolder.ExistingModelProcessed, forceProcess, cleanUpTempFolder.DeploymentInfo, modelResourceId, restrictAccessLevel);
                        },
                        complete =>
                        {
                            // Throws ModelResourceNotFoundException when the model cannot be
                            // found, which the catch turns into an error response.
                            var modelResourceProperties = FindModelResourcePropertiesById(solutionFolder, modelResourceId);
                            var existingSolutionMetadata = modelResourceProperties.SolutionMetadata;
                            // Skips only when the existing version is not older, hash and modules
                            // match, and no forced upgrade was requested. Missing existing
                            // metadata counts as older. Example: existing 2.1, new 2.0, same hash
                            // and modules, not forced → skip; existing 2.0, new 2.1 → upgrade.
                            if (!existingSolutionMetadata.Select(existing => existing.Version < solutionMetadata.Version).Or(true) && MatchingDeploymentDetails(deploymentData.Info, newDeploymentInfo) && !forceUpgrade)
                            {
                                logger.Information("The solution is already up to date, no changes made");
                                return Task.FromResult<ISolutionUpgradeResponse>(new SolutionUpgradeSuccessResponse("The solution is already up to date, no changes made."));
                            }

                            logger.Information("Updating the folder from a complete state");
                            // Reached when the version is newer, the hash or module set differs,
                            // or an upgrade is forced.
                            return Upgrade(solutionFolder, modules, solution, rootFolder, restrictAccessLevel, forceProcess, newDeploymentInfo, namesProvider, solutionMetadata, organization, modelResourceId, enableAllUserAccessOnRoles);
                        });
                }
                catch (Exception exception)
                {
                    logger.Error(exception, "Failed to upgrade");
                    // Clients are notified in addition to receiving the error response; the stored
                    // state is left as it was, so the next run resumes from it.
                    clientMessageSender.Broadcast(new SolutionUpgradeFailedEvent());
                    return new SolutionUpgradeErrorResponse(exception.Message);
                }
        }

        /// <summary>
        /// Fallback handed to EnterDeployment together with the five-second span; it produces an
        /// error response instead of running DeploySolution.
        /// </summary>
        private static Task<ISolutionUpgradeResponse> TimedOut() => Task.FromResult<ISolutionUpgradeResponse>(new SolutionUpgradeErrorResponse("Already importing, please try again later"));

        /// <summary>
        /// Keeps the stored DeploymentInfo and replaces only the state, so a resumable state never
        /// overwrites what was last completed.
        /// </summary>
        private void UpdateState(Folder folder, ISolutionUpgradeDeploymentState state)
        {
            var data = solutionDeploymentDataStore.Get(folder);
            UpdateDeploymentData(folder, data.WithState(state), logger.ForContext("State", state, true));
        }

        /// <summary>
        /// Stores the new info with a Complete state. When both history switches are on it then
        /// checkpoints the folder, after fresh imports as well as after upgrades.
        /// </summary>
        private void CompleteDeployment(Folder folder, DeploymentInfo deploymentInfo)
        {
            UpdateDeploymentData(folder, new DeploymentData(deploymentInfo, new Complete()), logger.ForContext("DeploymentInfo", deploymentInfo, true));
            if (CoreSwitch.StoreResourceHistory.Enabled && ModellerSwitch.CreateCheckpointsDuringUpgrade.Enabled)
                resourceHistoryRepository.CreateCheckpoint(folder.Id, SolutionUpgradeProgressText.SolutionUpgradeCheckpoint_PostUpgradeCheckpointName, SolutionUpgradeProgressText.SolutionUpgradeCheckpoint_PostUpgradeCheckpointDescription, InternalUsers.SystemUser, CheckpointSource.PostSolutionUpgrade);
        }

        /// <summary>
        /// Persists first and logs afterwards, so the log line only appears once the store accepted
        /// the new data.
        /// </summary>
        private void UpdateDeploymentData(Folder folder, DeploymentData data, global::Serilog.ILogger loggerWithContext)
        {
            solutionDeploymentDataStore.Set(folder, data);
            loggerWithContext.Information("Updated {FolderPath} deployment state to {StateName}", resourceAncestry.ResourcePath(folder.Properties), data.State.GetType().Name);
        }

        /// <summary>
        /// A missing side counts as different, which forces an upgrade in the complete branch.
        /// Modules are compared ignoring order but not duplicates: [A, B] equals [B, A], while [A,
        /// A, B] differs from [A, B].
        /// </summary>
        private static bool MatchingDeploymentDetails(DeploymentInfo previous, DeploymentInfo current)
        {
            if (previous == null || current == null)
                return false;
            return previous.SolutionHash == current.SolutionHash && previous.Modules.OrderBy(x => x).SequenceEqual(current.Modules.OrderBy(x => x));
        }

        /// <summary>
        /// Only ever compared for equality against other values from this method, so only
        /// consistency between runs matters.
        /// </summary>
        private static string ContentHash(byte[] data) => data.SHA512Hash().Substring(0, 32);

        /// <summary>
        /// Upgrade path. It checkpoints and possibly renames the existing folder, then imports the
        /// package into a new sibling folder. Settings, roles, model artifacts and model state are
        /// carried from the old model to the new one, and finally the result is moved over the
        /// existing folder by one of the two replace strategies.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> Upgrade(Folder existingFolder, IModulesToDeploy modules, SolutionResource solution, Folder rootFolder, RestrictAccessLevels restrictAccessLevel, PostUpgradeProcedure forceProcess, DeploymentInfo deploymentInfo, ISolutionNamesProvider namesProvider, SolutionMetadata solutionMetadata, IOrganization organization, Guid? modelResourceId, bool shouldEnableAllUserAccess)
        {
            // The pre-upgrade checkpoint is taken before any change, including the rename, so it
            // captures the untouched existing folder.
            if (CoreSwitch.StoreResourceHistory.Enabled && ModellerSwitch.CreateCheckpointsDuringUpgrade.Enabled)
                resourceHistoryRepository.CreateCheckpoint(existingFolder.Id, SolutionUpgradeProgressText.SolutionUpgradeCheckpoint_PreUpgradeCheckpointName, SolutionUpgradeProgressText.SolutionUpgradeCheckpoint_PreUpgradeCheckpointDescription, InternalUsers.SystemUser, CheckpointSource.PreSolutionUpgrade);

            // Rename folder which is being upgraded to the same name as the new folder we are about to create
            existingFolder = ExistingFolderWithUpdatedName(existingFolder, namesProvider.SolutionFolderName.Value);
            // Appends the UTC time in the "u" pattern (yyyy-MM-dd HH:mm:ssZ) with colons turned
            // into underscores, so the new folder's name shares the existing folder's name plus a
            // timestamp.
            var newFolderName = existingFolder.Name.Value + " " + DateTime.UtcNow.ToString("u").Replace(':', '_');
            // Recorded before the folder exists so that, after a crash, the upgradeInProgress
            // branch can find and delete it by this exact name.
            UpdateState(existingFolder, new UpgradeConfiguringNewModel(newFolderName));

            // A plain folder with a fresh id under the same root; solution read-only settings are
            // applied to it later in ConfigureUpgradedResources.
            var newFolder = CreatePlainFolder(rootFolder, Guid.NewGuid(), newFolderName);
            var existingModel = FindModelByResourceId(existingFolder, modelResourceId);
            // Done before import so the old model's schedule stays suppressed during the upgrade;
            // CopyModelState later copies this override onto the new model.
            SetDisableScheduleProcessingOverride(existingModel);
            // Captured before the paste changes the existing folder; the result travels in the
            // ReplaceOldSolution state and on to the completer.
            var hasExistingModelBeenProcessed = HasModelBeenProcessed(existingModel);
            deploymentInfo.DataSourceFileVersions = await ImportPackage(new SolutionUpgradeImportContext(newFolder, GetDefaultModelServer(organization), solution, modules, namesProvider, solutionMetadata, shouldEnableAllUserAccess));
            // Matches the new folder's data sources to the existing ones using the hashes just
            // recorded.
            await solutionUpgradeDataSourceConfigurer.ConfigureDataSources(existingFolder, newFolder, deploymentInfo.DataSourceFileVersions, namesProvider, System.Threading.CancellationToken.None);
            // Date pipeline settings are carried over only when both the switch and the licensed
            // feature allow it.
            if (SolutionUpgradeSwitch.RetainDatePipelineSettings.Enabled && licensedFeaturesProvider.IsLicensed("Feature.LiteSolutions"))
                solutionUpgradeDatePipelineConfigurer.ConfigureDatePipelines(existingFolder, newFolder);
            // The new folder must contain exactly one model, or FindModelResource throws.
            var newModel = FindModelResource(newFolder);
            solutionUpgradeRoleOverrider.OverwriteRoles(existingFolder, newFolder, newModel);
            logger.ForContext("ExistingModelPath", resourceAncestry.ResourcePath(existingModel.Properties), false).ForContext("NewModelPath", resourceAncestry.ResourcePath(newModel.Properties), false).Debug("Copying existing model over model from solution");
            // The process artifact is copied before the model state so CopyModelState's save
            // follows the artifact copy.
            modelProcessArtifactCopier.CopyArtifact(existingModel, newModel);
            CopyModelState(existingModel, newModel, organization);
            ConfigureUpgradedResources(newFolder, newModel, restrictAccessLevel);
            // Both strategies end in FinalizeModel; they differ in whether the new resources are
            // cloned into a temporary folder before moving.
            return ModellerSwitch.SolutionUpgradeSkipTemporaryFolder.Enabled
                ? await ReplaceExistingSolution(existingFolder, newFolder, hasExistingModelBeenProcessed, restrictAccessLevel, forceProcess, deploymentInfo, modelResourceId)
                : await ReplaceExistingSolutionWithTemporary(existingFolder, newFolder, hasExistingModelBeenProcessed, restrictAccessLevel, forceProcess, deploymentInfo, modelResourceId);
        }

        /// <summary>
        /// Sets a six-hour scheduled-processing override on the existing model, starting from the
        /// injected clock's current instant, and saves it as the system user.
        /// </summary>
        private void SetDisableScheduleProcessingOverride(ModelResource existingModel)
        {
            logger.Information("Disabling scheduled processing for {Hours} hours on {ModelPath}", 6, resourceAncestry.ResourcePath(existingModel.Properties));
            var processingDisabledUntil = clock.GetCurrentInstant().Plus(NodaTime.Duration.FromHours(6));
            existingModel.DisableScheduledProcessingOverride = new DisableScheduledModelProcessOverride(processingDisabledUntil, "Upgrading solution");
            resourceRepository.SystemSave(existingModel);
        }

        /// <summary>
        /// Direct strategy: records ReplaceOldSolution with no clone id, moves the new folder's
        /// children into the existing folder, deletes the new folder and finalizes. A crash after
        /// the delete leaves a state whose new folder is gone, which makes the resume branch rerun
        /// the upgrade.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> ReplaceExistingSolution(Folder existingFolder, Folder newFolder, bool hasExistingModelBeenProcessed, RestrictAccessLevels restrictAccessLevel, PostUpgradeProcedure forceProcess, DeploymentInfo deploymentInfo, Guid? modelResourceId)
        {
            var replaceLogger = logger.ForContext("ExistingFolderPath", resourceAncestry.ResourcePath(existingFolder.Properties), false).ForContext("NewFolderPath", resourceAncestry.ResourcePath(newFolder.Properties), false).ForContext("ModelResourceId", modelResourceId, false);
            // Recorded before anything is moved, so an interrupted paste is resumed by the
            // replaceOldSolution branch.
            UpdateState(existingFolder, new ReplaceOldSolution(newFolder.Id, existingFolder.Id, hasExistingModelBeenProcessed, null, deploymentInfo));
            replaceLogger.Debug("Preparing existing folder for paste from new folder");
            PrepFolderForPaste(existingFolder, newFolder.Id, !existingFolder.IsReadOnly);
            replaceLogger.Debug("Moving upgraded resources into existing folder");
            PasteOverExistingFolder(existingFolder, newFolder.Id);
            DeleteFolder(newFolder);

            return await FinalizeModel(existingFolder, hasExistingModelBeenProcessed, forceProcess, deploymentInfo, modelResourceId, restrictAccessLevel);
        }

        /// <summary>
        /// Temporary-folder strategy. The new folder's resources are cloned into a temp folder and
        /// the clone is moved into the existing folder, so the new folder itself stays whole until
        /// the paste is done. The state then advances to CleanUpTempFolder before the new folder is
        /// deleted.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> ReplaceExistingSolutionWithTemporary(Folder existingFolder, Folder newFolder, bool hasExistingModelBeenProcessed, RestrictAccessLevels restrictAccessLevel, PostUpgradeProcedure forceProcess, DeploymentInfo deploymentInfo, Guid? modelResourceId)
        {
            var replaceLogger = logger.ForContext("ExistingFolderPath", resourceAncestry.ResourcePath(existingFolder.Properties), false).ForContext("NewFolderPath", resourceAncestry.ResourcePath(newFolder.Properties), false).ForContext("ModelResourceId", modelResourceId, false);
            // Generated before it is used so the id can be stored in the state; a crash during
            // cloning lets the resume branch delete the partial clone.
            Guid cloneTempFolderId = Guid.NewGuid();
            UpdateState(existingFolder, new ReplaceOldSolution(newFolder.Id, existingFolder.Id, hasExistingModelBeenProcessed, cloneTempFolderId, deploymentInfo));
            replaceLogger.Debug("Cloning resources before pasting into existing folder");
            CloneIntoTempFolder(newFolder, cloneTempFolderId, restrictAccessLevel);
            replaceLogger.ForContext("CloneTempFolderId", cloneTempFolderId, false).Debug("Preparing existing folder for paste from clone temp folder");
            PrepFolderForPaste(existingFolder, cloneTempFolderId, !existingFolder.IsReadOnly);
            replaceLogger.Debug("Moving upgraded resources into existing folder");
            PasteOverExistingFolder(existingFolder, cloneTempFolderId);
            // Once the paste succeeded, a rerun only needs to delete the new folder and finalize,
            // not paste again.
            UpdateState(existingFolder, new CleanUpTempFolder(newFolder.Id, existingFolder.Id, hasExistingModelBeenProcessed, deploymentInfo));
            DeleteFolder(newFolder);

            return await FinalizeModel(existingFolder, hasExistingModelBeenProcessed, forceProcess, deploymentInfo, modelResourceId, restrictAccessLevel);
        }

        /// <summary>
        /// Copies every descendant of newFolder into a fresh temp folder created as a child of
        /// newFolder, using no-op import and cleaning handlers. The clone then gets the solution's
        /// read-only settings.
        /// </summary>
        private void CloneIntoTempFolder(Folder newFolder, Guid cloneTempFolderId, RestrictAccessLevels restrictAccessLevel)
        {
            // The descendants are wrapped as a disconnected set with an empty second resource
            // list, which is the form the copy transaction takes as input.
            var resourcesToClone = new DisconnectedResourceSet(new DirectlyPreparedResourceSet(insecureResourceService.SearchDescendantResources(newFolder.Id), Enumerable.Empty<Resource>()));
            var tempFolder = CreatePlainFolder(newFolder, cloneTempFolderId, "Clone temp " + cloneTempFolderId);
            copyResourceTransactionBuilder.WithResourceImportOrPastedHandler(new NullImportOrPasteHandler())
                .WithSensitiveInfoCleaner(new NullSensitiveInfoCleaner())
                .WithResourceShouldBeCopied(new AllResourcesShouldBeCopied())
                .Build().Process(resourcesToClone, tempFolder, ConflictResolution.Abort); // the temp folder is new and empty: no name can clash
            // Read-only is reapplied to the clone so the resources moved into the existing folder
            // carry the requested access level.
            readOnlySolutionAccess.ApplyReadOnlyToSolution(tempFolder, restrictAccessLevel);
        }

        /// <summary>
        /// Moves the direct children of the given folder into the existing folder. A read-only
        /// existing folder keeps its resources on name conflicts (MergeAndSkip); an editable one
        /// has them overwritten (MergeAndOverwrite).
        /// </summary>
        private void PasteOverExistingFolder(Folder existingFolder, Guid cloneTempFolderId)
        {
            var conflictResolution = existingFolder.IsReadOnly ? ConflictResolution.MergeAndSkip : ConflictResolution.MergeAndOverwrite;
            logger.ForContext("ExistingFolderPath", resourceAncestry.ResourcePath(existingFolder.Properties), false).ForContext("CloneTempFolderId", cloneTempFolderId, false).ForContext("ConflictResolution", conflictResolution, false).Debug("Copying resources from clone folder to existing folder");
            // Materialized before the move so the listing is complete before any resource changes
            // parent.
            var resourcesInCloneFolder = insecureResourceService.SearchChildResourceProperties(cloneTempFolderId).ToArray();
            moveResourceTransactionBuilder.Build().MoveResources(resourcesInCloneFolder.Select(r => r.Id), existingFolder, conflictResolution);
        }

        /// <summary>
        /// Locates the model in the existing folder again after the paste, lets the completer
        /// prepare it for use, and only then marks the deployment Complete. If the completer
        /// throws, the last recorded replace or clean-up state remains for the next run.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> FinalizeModel(Folder existingFolder, bool hasExistingModelBeenProcessed, PostUpgradeProcedure forceProcess, DeploymentInfo deploymentInfo, Guid? modelResourceId, RestrictAccessLevels restrictAccessLevels)
        {
            var model = FindModelByResourceId(existingFolder, modelResourceId);
            var response = await solutionUpgradeCompleter.PrepareSolutionForUse(existingFolder, model, hasExistingModelBeenProcessed, forceProcess, restrictAccessLevels);
            CompleteDeployment(existingFolder, deploymentInfo);
            return response;
        }

        /// <summary>
        /// Tolerates null so callers can pass lookups that found nothing.
        /// </summary>
        private void DeleteFolder(Folder folder)
        {
            if (folder == null)
                return;
            resourceRepository.Delete(folder);
        }

        /// <summary>
        /// Carries the existing model's identity and settings onto the new model. A clone of the
        /// source is used for reading, so changes to source.Name do not affect the comparisons. The
        /// destination is saved at the end.
        /// </summary>
        private void CopyModelState(ModelResource source, ModelResource destination, IOrganization organization)
        {
            logger.ForContext("SourceModelPath", resourceAncestry.ResourcePath(source.Properties), false).ForContext("DestinationModelPath", resourceAncestry.ResourcePath(destination.Properties), false).Debug("Copying model state");
            var modelResource = (ModelResource)source.Clone();
            // With the rename switch, the old warehouse and cube take the new model's database
            // name, and the old model takes the new model's name. Without it, the new model adopts
            // the old model's names.
            if (ModellerSwitch.SolutionUpgradeRename.Enabled)
            {
                if (modelResource.Data.DatabaseName != destination.Data.DatabaseName)
                {
                    // Throws when the source model has no readable warehouse, before any rename is
                    // attempted.
                    var warehouseServerState = GetWarehouseServerForModel(modelResource);
                    solutionUpgradeScopedActions.RenameWarehouseAndCube(modelResource, destination.Data.DatabaseName, warehouseServerState, organization.Id);
                }
                if (modelResource.Name != destination.Name)
                {
                    // Written to the original source, not the clone, so the clone keeps the old
                    // name.
                    source.Name = destination.Name;
                    resourceRepository.SystemSaveOrCreate(source);
                }
            }
            else
            {
                destination.Name = modelResource.Name;
                destination.Data.Name = modelResource.Data.Name;
            }

            // These values come from the clone taken at the start, so the override copied here is
            // the six-hour one set earlier in Upgrade.
            destination.ModelServerResourceReference = modelResource.ModelServerResourceReference;
            destination.SerializableModelOwners = modelResource.SerializableModelOwners;
            destination.Data.DefaultCultureName = modelResource.Data.DefaultCultureName;
            destination.Data.TimeZoneId = modelResource.Data.TimeZoneId;
            destination.DisableScheduledProcessingOverride = modelResource.DisableScheduledProcessingOverride;
            destination.Data.LastKnownCollation = modelResource.Data.LastKnownCollation;
            destination.Data.EnableOData = modelResource.Data.EnableOData;
            destination.Data.ODataUserCredentials = modelResource.Data.ODataUserCredentials;
            if (ModellerSwitch.ReplaceProcessConfigurationsOnSolutionUpgrade.Enabled)
            {
                // With replacement enabled the new package's process configurations stay, but they
                // inherit the old daily time, time zone and schedule on/off flags; otherwise the
                // old configurations replace them wholesale.
                KeepExistingDailySchedule(destination, modelResource);
                ConfigureProcessConfigurationSchedules(destination, modelResource);
            }
            else
                destination.Data.ProcessConfigurations = modelResource.Data.ProcessConfigurations;

            // SystemSaveOrCreate used to allow syncing to folders in read-only folders
            resourceRepository.SystemSaveOrCreate(destination);
        }

        /// <summary>
        /// Applies the time and time zone of the first daily schedule found in the existing
        /// configurations to every daily schedule in the destination. Example: existing daily
        /// schedules at 02:00 and 05:00 → all new daily schedules get 02:00. Does nothing when the
        /// existing model has no daily schedule.
        /// </summary>
        private static void KeepExistingDailySchedule(ModelResource destination, ModelResource existingClone)
        {
            var existingDailySchedule = existingClone.Data.ProcessConfigurations.Select(p => p.Schedule).OfType<DailySchedule>().FirstOrDefault();
            if (existingDailySchedule == null)
                return;
            var dailySchedules = destination.Data.ProcessConfigurations.Select(p => p.Schedule).OfType<DailySchedule>();
            foreach (DailySchedule schedule in dailySchedules)
            {
                schedule.Time = existingDailySchedule.Time;
                schedule.TimeZone = existingDailySchedule.TimeZone;
            }
        }

        /// <summary>
        /// A destination configuration has its schedule turned off only if a configuration with the
        /// same id was off in the existing model; new ids and ids that were on get UseSchedule
        /// true. Every destination configuration is stamped with the current instant.
        /// </summary>
        private void ConfigureProcessConfigurationSchedules(ModelResource destination, ModelResource existingClone)
        {
            var existingUseScheduleOffIds = existingClone.Data.ProcessConfigurations.Where(pc => pc.UseSchedule == false).Select(pc => pc.Id).ToArray();
            foreach (var processConfiguration in destination.Data.ProcessConfigurations)
            {
                processConfiguration.UseSchedule = !existingUseScheduleOffIds.Contains(processConfiguration.Id);
                processConfiguration.LastModified = clock.GetCurrentInstant();
            }
        }

        /// <summary>
        /// A model counts as processed when it has at least one published-model child resource.
        /// </summary>
        private bool HasModelBeenProcessed(ModelResource existingModel)
        {
            var processed = insecureResourceService.SearchChildResourceProperties(existingModel.Id, ResourceTypeFilter.For<PublishedModelResource>()).Any();
            logger.Debug("Detecting whether the existing model has been processed before: {Processed}", processed);
            return processed;
        }

        /// <summary>
        /// Takes the first visible model server for the organization and throws when there is none.
        /// </summary>
        private MicrosoftModelServerResource GetDefaultModelServer(IOrganization organization)
        {
            var modelServer = modelServersProvider.FindAllVisibleModelServers(organization.Id).FirstOrDefault();
            if (modelServer == null)
                throw new InvalidOperationException("Model Server not found for organization: " + organization.Name);
            return modelServer;
        }

        /// <summary>
        /// Throws when the model has no server reference, no readable referenced resource, or no
        /// warehouse on it.
        /// </summary>
        private static IWarehouseServerState GetWarehouseServerForModel(ModelResource modelResource)
        {
            var warehouse = modelResource.ModelServerResourceReference?.ResourceForRead?.Data.Warehouse;
            if (warehouse == null)
                throw new InvalidOperationException("Warehouse Server not found for resource: " + modelResource.Name);
            return warehouse;
        }

        // Unlike the final configure, this is only for new resources which is why the data store resource initializer is only being applied to the solution folder
        private async Task ConfigureImportedResources(Folder folder, RestrictAccessLevels restrictAccessLevel, OrganizationId organizationId)
        {
            await solutionImportResourceInitializer.ConfigureImportedResources(folder, organizationId);
            // Read-only restrictions are applied after the initializer has configured the imported
            // resources.
            readOnlySolutionAccess.ApplyReadOnlyToSolution(folder, restrictAccessLevel);
        }

        private void ConfigureUpgradedResources(Folder folder, ModelResource modelResource, RestrictAccessLevels restrictAccessLevel)
        {
            logger.Debug("Configuring upgraded resources");
            // Need to set the read only here because the model copying uses SystemSaveOrCreate which ignores read only which leaves us with resources that are only sometimes read only
            readOnlySolutionAccess.ApplyReadOnlyToSolution(folder, restrictAccessLevel);
            // Have to redo this since the cube may be copied from the target over the top of the source during model copy
            SetCubeConnections(folder, modelResource);
        }

        /// <summary>
        /// Remaps cube connections for every descendant of the folder. A model scope is built from
        /// parentScope for the given model, the mapper is resolved from it, and the scope is
        /// disposed once mapping and saving finish.
        /// </summary>
        private void SetCubeConnections(Folder folder, ModelResource modelResource)
        {
            var resources = insecureResourceService.SearchDescendantResources(folder.Id);
            using (var scope = new ModelScopeFactory(parentScope).Create(modelResource))
                scope.Resolve<Controllers.Helper.ICanMapCubeConnections>().MapCubeConnectionsAndSave(resources.Select(r => new ResourceReference<Resource>(r.Id, r.Name)));
        }

        /// <summary>
        /// An explicit reference cast: a null result stays null, and a resource of another type
        /// throws InvalidCastException.
        /// </summary>
        private T GetResourceById<T>(Guid id) where T : Resource => (T)insecureResourceService.GetResourceForWrite(id);

        private ModelResourceProperties FindModelResourcePropertiesById(Folder folder, Guid? modelResourceId)
        {
            // Throws ModelResourceNotFoundException when the model is missing.
            return FindModelByResourceId(folder, modelResourceId).Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>();
        }

        /// <summary>
        /// An explicit model id takes precedence over searching the folder; a null result from
        /// either path becomes ModelResourceNotFoundException.
        /// </summary>
        private ModelResource FindModelByResourceId(Folder existingFolder, Guid? modelResourceId)
        {
            var model = modelResourceId.HasValue ? GetResourceById<ModelResource>(modelResourceId.Value) : FindModelResource(existingFolder);
            if (model == null)
                throw new ModelResourceNotFoundException();
            return model;
        }

        /// <summary>
        /// Exactly one model is required: none throws with the folder name in the message, and
        /// several throw from SingleOrDefault.
        /// </summary>
        private ModelResource FindModelResource(Folder folder) => insecureResourceService.SearchDescendantResources(folder.Id, ResourceTypeFilter.For<ModelResource>()).OfType<ModelResource>().SingleOrDefault() ?? throw new InvalidOperationException("Model not found under folder: " + folder.Name.DefaultCultureValue);

        private IEnumerable<DataSourceResource> DataSourceResources(Resource resource) => insecureResourceService.SearchDescendantResources(resource.Id, ResourceTypeFilter.For<DataSourceResource>()).OfType<DataSourceResource>();

        private IEnumerable<PipelineResource> PipelineResources(Resource resource) => insecureResourceService.SearchDescendantResources(resource.Id, ResourceTypeFilter.For<PipelineResource>()).OfType<PipelineResource>();

        /// <summary>
        /// An existing folder tied to the solution id always wins; the name argument is used only
        /// when a new folder is created.
        /// </summary>
        private Folder GetOrCreateSolutionFolder(Folder parentFolder, string solutionId, string newFolderName, bool isReadOnly, IModulesToDeploy modules)
        {
            return GetExistingSolutionFolder(parentFolder, solutionId, isReadOnly) ?? CreateSolutionFolder(parentFolder, solutionId, isReadOnly, newFolderName, modules);
        }

        /// <summary>
        /// Finds models at any depth below the parent whose metadata id matches, keeps only
        /// editing-disabled ones when isReadOnly is set, and maps each to its parent folder. It
        /// counts models, not distinct folders, so two matching models in one folder also throw.
        /// </summary>
        private Folder GetExistingSolutionFolder(Folder parentFolder, string solutionId, bool isReadOnly)
        {
            var folders = insecureResourceService.SearchDescendantResourceProperties(parentFolder.Id, ResourceTypeFilter.For<ModelResource>()).Where(model => IsFromSolution(model, solutionId)).Where(model => !isReadOnly || readOnlySolutionAccess.SolutionEditingIsDisabled(model)).Select(model => insecureResourceService.GetForWrite<Folder>(model.ParentProperties.Id)).ToArray();
            return folders.Length switch
            {
                0 => null,
                1 => folders.Single(),
                _ => throw new InvalidOperationException("Multiple folders found for solution " + solutionId + ". Please remove the extra matching folders."),
            };
        }

        /// <summary>
        /// Renames only when the rename switch is on and the default-culture name differs; the same
        /// folder instance is returned either way.
        /// </summary>
        private Folder ExistingFolderWithUpdatedName(Folder solutionFolder, string newFolderName)
        {
            if (solutionFolder.Name.DefaultCultureValue != newFolderName && ModellerSwitch.SolutionUpgradeRename.Enabled)
            {
                logger.ForContext("OldName", solutionFolder.Name.Value, false).Information("Solution folder name does not match new name of new solution, renaming to {NewName}", newFolderName);
                solutionFolder.Name.Value = newFolderName;
                resourceRepository.SystemSave(solutionFolder);
            }

            return solutionFolder;
        }

        private static bool IsFromSolution(ResourceProperties modelProperties, string solutionId)
        {
            // A model with no solution metadata never matches.
            return modelProperties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>().SolutionMetadata.Select(m => m.Id == solutionId).Or(false);
        }

        private Folder CreateSolutionFolder(Folder parentFolder, string solutionId, bool isReadOnly, string folderName, IModulesToDeploy initialModules)
        {
            logger.ForContext("SolutionId", solutionId, false).Debug("Unable to find existing solution folder with matching solution ID, creating a new folder {Name} in {ParentFolderPath}", folderName, resourceAncestry.ResourcePath(parentFolder.Properties));
            // The factory receives the initial module set and read-only flag for the new solution
            // folder.
            return solutionImportFolderFactory.Create(folderName, parentFolder, isReadOnly, initialModules);
        }

        /// <summary>
        /// Creates a bare folder with the given id, name and parent; no solution metadata or access
        /// restrictions are applied here.
        /// </summary>
        private Folder CreatePlainFolder(Folder parent, Guid id, string name)
        {
            var plainFolder = new Folder { Id = id, Name = new LocalizableString(name), Parent = parent };
            resourceRepository.Create(plainFolder);
            return plainFolder;
        }

        /// <summary>
        /// Looks only at direct child folders with the given name; more than one match throws from
        /// SingleOrDefault.
        /// </summary>
        private Folder ExistingFolderOrNull(string folderName, Folder parentFolder) => insecureResourceService.SearchChildResources(parentFolder.Id, new ResourceTypeFilter(new[] { typeof(Folder) }), new ResourceNameFilter(folderName)).OfType<Folder>().ToArray().SingleOrDefault();

        /// <summary>
        /// Handler that leaves resources untouched before a paste and returns false after one, used
        /// only for the clone copy.
        /// </summary>
        private class NullImportOrPasteHandler : IResourceImportOrPasteHandler
        {
            public void OnPreImportOrPaste(Resource resource, PasteSource source, Resource destinationRoot)
            {
            }

            public bool OnPostImportOrPaste(Resource resource, PasteSource source, ConflictResolution conflictResolution) => false;
        }

        /// <summary>
        /// Cleaner that leaves each resource unchanged, so cloned resources keep their data during
        /// the temp-folder copy.
        /// </summary>
        private class NullSensitiveInfoCleaner : ISensitiveInfoCleaner
        {
            public void Clean(Resource resource)
            {
            }
        }

        /// <summary>
        /// Copy filter that accepts every resource, so the clone includes the whole new folder
        /// tree.
        /// </summary>
        private class AllResourcesShouldBeCopied : IResourceShouldBeCopied
        {
            public bool ShouldBeCopied(DisconnectedResourceItem<Resource> resource) => true;
        }
    }
}
