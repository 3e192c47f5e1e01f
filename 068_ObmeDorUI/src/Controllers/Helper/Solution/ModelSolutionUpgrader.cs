/*
 * Upgrades the solution behind an existing model, either to the latest release or to a named
 * version, and reports upgrade progress. Both public upgrade methods call UpgradeSolution. That
 * method loads the model, takes its parent folder as the solution folder and resolves the solution
 * metadata. It then picks a names provider according to the SolutionUpgradeRename switch, looks up
 * the licensed modules and calls the matching deploy method with a forced upgrade. A missing model
 * or missing metadata yields an error response instead of an exception. GetUpgradeProgress reads
 * the deployment state stored for the model's folder.
 */
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core.OnlineContent;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ModelSolutionUpgrader : IModelSolutionUpgrader
    {
        /// <summary>
        /// Loads the model resource by id: for write when upgrading, for read when reporting
        /// progress.
        /// </summary>
        private readonly IInsecureResourceService insecureResourceService;
        private readonly ISolutionUpgrade solutionUpgrade;
        private readonly ISolutionDeploymentDataStore deploymentDataStore;
        /// <summary>
        /// Used only when the rename switch is on, to look up the current name of the stored
        /// solution.
        /// </summary>
        private readonly ISolutionsProvider solutionsProvider;
        private readonly ILogger logger;
        private readonly ISolutionModuleLicensing solutionModuleLicensing;

        public ModelSolutionUpgrader(IInsecureResourceService insecureResourceService,
                                     ISolutionUpgrade solutionUpgrade,
                                     ISolutionDeploymentDataStore deploymentDataStore,
                                     ISolutionsProvider solutionsProvider,
                                     ILogger logger,
                                     ISolutionModuleLicensing solutionModuleLicensing)
        {
            this.insecureResourceService = insecureResourceService;
            this.solutionUpgrade = solutionUpgrade;
            this.deploymentDataStore = deploymentDataStore;
            this.solutionsProvider = solutionsProvider;
            this.logger = logger;
            this.solutionModuleLicensing = solutionModuleLicensing;
        }

        /// <summary>
        /// The version string must parse as a System.Version, for example "2.1.0". Because
        /// UpgradeSolution is async, a malformed string faults the returned task, after the model
        /// and metadata lookups have already run.
        /// </summary>
        public Task<ISolutionUpgradeResponse> UpgradeToVersion(User contextUser,
                                                               Guid modelResourceId,
                                                               Organization organization,
                                                               PostUpgradeProcedure postUpgradeProcedure,
                                                               string version)
                                                                => UpgradeSolution(contextUser,
                                                                                   modelResourceId,
                                                                                   organization,
                                                                                   postUpgradeProcedure,
                                                                                   version);

        /// <summary>
        /// Passing a null version selects the latest-release deploy path in UpgradeSolution.
        /// </summary>
        public Task<ISolutionUpgradeResponse> UpgradeToLatest(User contextUser,
                                                              Guid modelResourceId,
                                                              Organization organization,
                                                              PostUpgradeProcedure postUpgradeProcedure)
                                                               => UpgradeSolution(contextUser,
                                                                                  modelResourceId,
                                                                                  organization,
                                                                                  postUpgradeProcedure,
                                                                                  null);

        /// <summary>
        /// Worked example: a null version calls RunDeployFromLatestSolution with the metadata Id. A
        /// version of "3.2" calls RunDeployFromSolutionVersion with ContentVersionId(Id, 3.2). Both
        /// paths send ForceUpgrade(true), the folder's read-only flag and the model id.
        /// </summary>
        private async Task<ISolutionUpgradeResponse> UpgradeSolution(User contextUser,
                                                                     Guid modelResourceId,
                                                                     Organization organization,
                                                                     PostUpgradeProcedure postUpgradeProcedure,
                                                                     string? version)
        {
            var modelResource = insecureResourceService.GetForWrite<ModelResource>(modelResourceId);
            // A missing model is logged as a warning and returned as an error response. The
            // upgrade service is never called.
            if (modelResource == null)
            {
                logger.Warning("Cancelling solution upgrade: Model not found");
                return ErrorResponse("Model not found");
            }

            // The model's parent is cast to Folder and used as the solution folder. Its IsReadOnly
            // flag is forwarded to the deployment.
            var solutionFolder = (Folder)modelResource.Parent!;
            var solutionMetadata = await GetSolutionMetadata(modelResource);
            // If no metadata is stored on the model, there is no solution id to upgrade from, so
            // the method returns an error.
            if (solutionMetadata == null)
            {
                logger.Warning("Cancelling solution upgrade: Solution metadata not found");
                return ErrorResponse("Solution metadata not found");
            }

            var solutionNamesProvider = CreateSolutionNamesProvider(modelResource, solutionMetadata);
            // Only the modules licensed for this solution id are deployed.
            var modulesToDeploy = solutionModuleLicensing.GetLicensedModules(solutionMetadata.Id);

            // ConfigureAwait(false) lets the continuation after the deploy task run without
            // returning to the captured context.
            if (version == null)
                return await solutionUpgrade.RunDeployFromLatestSolution(contextUser,
                                                                         solutionFolder,
                                                                         modulesToDeploy,
                                                                         solutionMetadata.Id,
                                                                         solutionNamesProvider,
                                                                         new ForceUpgrade(true),
                                                                         postUpgradeProcedure,
                                                                         organization,
                                                                         solutionFolder.IsReadOnly,
                                                                         modelResource.Id)
                                            .ConfigureAwait(false);

            // The Version parse runs here, so a malformed version string throws before the service
            // is called.
            return await solutionUpgrade.RunDeployFromSolutionVersion(contextUser,
                                                                      solutionFolder,
                                                                      modulesToDeploy,
                                                                      new ContentVersionId(solutionMetadata.Id, new Version(version)),
                                                                      solutionNamesProvider,
                                                                      new ForceUpgrade(true),
                                                                      postUpgradeProcedure,
                                                                      organization,
                                                                      solutionFolder.IsReadOnly,
                                                                      modelResource.Id)
                                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Wraps a message in a SolutionUpgradeErrorResponse. This lets the caller receive failures
        /// as a response instead of an exception.
        /// </summary>
        private static ISolutionUpgradeResponse ErrorResponse(string message) => new SolutionUpgradeErrorResponse(message);

        /// <summary>
        /// The model must exist, because its result is used without a check. Progress is keyed by
        /// the model's parent folder, and the stored state is mapped with ToProgressEnum.
        /// </summary>
        public SolutionUpgradeProgress GetUpgradeProgress(Guid modelResourceId)
        {
            var modelResource = insecureResourceService.GetForRead<ModelResource>(modelResourceId);
            var solutionFolder = (Folder)modelResource.Parent!;
            var solutionState = deploymentDataStore.Get(solutionFolder);
            return solutionState.State.ToProgressEnum();
        }

        /// <summary>
        /// With the switch off, the names are fixed from the current model: its name, database
        /// name, the metadata name and the parent folder name. With the switch on, the names come
        /// from the metadata Id and Name, which GetSolutionMetadata has refreshed from the
        /// available solutions.
        /// </summary>
        private static ISolutionNamesProvider CreateSolutionNamesProvider(ModelResource modelResource, SolutionMetadata solutionMetadata)
        {
            if (!ModellerSwitch.SolutionUpgradeRename.Enabled)
            {
                return new SpecifiedSolutionNamesProvider(
                    modelResource.Name,
                    modelResource.Data.Name.Database,
                    new LocalizableString(solutionMetadata.Name),
                    modelResource.Parent!.Name);
            }
            return new SolutionNamesProvider(new SolutionInfo(solutionMetadata.Id, solutionMetadata.Name));
        }

        /// <summary>
        /// Reads the stored metadata from the model's properties, turning an empty Maybe into null
        /// so the caller returns an error. With the switch off, the stored metadata is returned
        /// unchanged. With the switch on and metadata present, only the Name is replaced, using the
        /// available solution whose ContentKey equals the stored Id. Id, Version and
        /// SolutionReleased are kept.
        /// </summary>
        private async Task<SolutionMetadata?> GetSolutionMetadata(ModelResource modelResource)
        {
            var existingSolutionMetadata = modelResource.Properties.ExtendedProperties
                                                              .OfTypeOrDefault<ModelResourceProperties>()
                                                              .SolutionMetadata
                                                              .OrNull();
            if (existingSolutionMetadata != null && ModellerSwitch.SolutionUpgradeRename.Enabled)
            {
                // First throws if no available solution has a ContentKey matching the stored Id.
                var solutionMetadata = (await solutionsProvider.GetAvailableSolutions()).First(s => s.ContentMetadata.ContentKey == existingSolutionMetadata.Id).ContentMetadata;

                return new SolutionMetadata(
                    existingSolutionMetadata.Id,
                    existingSolutionMetadata.Version,
                    existingSolutionMetadata.SolutionReleased,
                    solutionMetadata.Name
                );
            }

            return existingSolutionMetadata;
        }

        /// <summary>
        /// Returns exactly the names given at construction. It is used when the rename switch is
        /// off, so the upgrade keeps the model's existing names.
        /// </summary>
        private class SpecifiedSolutionNamesProvider : ISolutionNamesProvider
        {
            public SpecifiedSolutionNamesProvider(LocalizableString modelName, DatabaseName databaseName, LocalizableString solutionName, LocalizableString solutionFolderName)
            {
                ModelName = modelName;
                DatabaseName = databaseName;
                SolutionName = solutionName;
                SolutionFolderName = solutionFolderName;
            }

            public LocalizableString ModelName { get; }
            public DatabaseName DatabaseName { get; }
            public LocalizableString SolutionName { get; }
            public LocalizableString SolutionFolderName { get; }
        }
    }
}
