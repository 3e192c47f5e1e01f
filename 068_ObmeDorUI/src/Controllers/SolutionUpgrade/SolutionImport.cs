/*
 * Builds a new model from a solution during the solution upgrade. It then swaps the solution's
 * data source for a new primary data source, and both the model and the data source end up under
 * the import folder. Import creates and saves the model and opens a short-lived child scope to
 * copy the solution model's settings and import the solution resources. It then finds the data
 * source whose package matches the primary package and replaces it, and the replacement is the
 * only one that survives. Within a model scope it deploys analytics when licensed, creates roles,
 * optionally grants all-member access and prunes dangling pipeline relationships. The last step
 * repoints every resource under the import folder from the old data source id to the new one. The
 * old id is read from the deleted resource's in-memory object, so its variable must stay in hand
 * until the remapping finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Serilog;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelSecurity.RoleMember;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Solution;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Import a Solution through the Solution Upgrade Process.
    /// </summary>
    /// <remarks>
    /// Supported transformations:
    /// - Rename the <see cref="DataSourceResource" /> to be the "Primary Data Source" per the requirements of the v3 Model,
    ///   i.e., Rename the <see cref="DataSourceResource" /> whose <see cref="IDataSourceMetadata.Id" /> equals the <see cref="SolutionResource.PrimaryDataSource" /> Id.
    /// </remarks>
    [Autofac.AttributeExtensions.InstancePerDependency]
    public class SolutionImport : ISolutionImport
    {
        /// <summary>
        /// Root scope; both the solution context and the model scope are built from it, so anything
        /// registered in those child scopes stays out of it.
        /// </summary>
        private readonly ILifetimeScope scope;
        private readonly DataSourceStateFactory dataSourceStateFactory;
        private readonly ILatestDataSourceMetadataProvider dataSourceMetadataProvider;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly ISolutionImportResourceConfigurator importResourceConfigurator;
        private readonly ISolutionDataSourceSettingsCopier solutionDataSourceSettingsCopier;
        private readonly IResourceRepository resourceRepository;
        private readonly IIsLicensedForReportingFeatureJudge isLicensedForReportingFeatureJudge;
        private readonly ILogger logger;

        /// <summary>
        /// Construct a <see cref="SolutionImport"/>.
        /// </summary>
        /// <param name="scope">root dependency-injection scope.</param>
        /// <param name="dataSourceStateFactory">factory for creating the state of a data source.</param>
        /// <param name="dataSourceMetadataProvider">provider for data source metadata for the latest version of a package.</param>
        /// <param name="insecureResourceService">service for finding resources, without applying permissions.</param>
        /// <param name="importResourceResourceConfigurator">configures a model created during the solution import.</param>
        /// <param name="solutionDataSourceSettingsCopier">copies the solution data source settings to the new primary model data source.</param>
        /// <param name="resourceRepository">repository for persisting resources.</param>
        /// <param name="isLicensedForReportingFeatureJudge">determines whether the current license provides access to reporting features.</param>
        /// <param name="logger">logger</param>
        public SolutionImport(
            [NotNull] ILifetimeScope scope,
            [NotNull] DataSourceStateFactory dataSourceStateFactory,
            [NotNull] ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
            [NotNull] IInsecureResourceService insecureResourceService,
            [NotNull] ISolutionImportResourceConfigurator importResourceResourceConfigurator,
            [NotNull] ISolutionDataSourceSettingsCopier solutionDataSourceSettingsCopier,
            [NotNull] IResourceRepository resourceRepository,
            [NotNull] IIsLicensedForReportingFeatureJudge isLicensedForReportingFeatureJudge,
            [NotNull] ILogger logger)
        {
            this.scope = scope;
            this.dataSourceStateFactory = dataSourceStateFactory;
            this.dataSourceMetadataProvider = dataSourceMetadataProvider;
            this.insecureResourceService = insecureResourceService;
            this.importResourceConfigurator = importResourceResourceConfigurator;
            this.solutionDataSourceSettingsCopier = solutionDataSourceSettingsCopier;
            this.resourceRepository = resourceRepository;
            this.isLicensedForReportingFeatureJudge = isLicensedForReportingFeatureJudge;
            this.logger = logger;
        }

        /// <summary>
        /// Import the solution to latest.
        /// </summary>
        /// <param name="solutionUpgradeContext">the solution upgrade import context.</param>
        public async Task Import(SolutionUpgradeImportContext solutionUpgradeContext)
        {
            logger.Information("Creating new model");

            // The new model is parented to the import folder so that the later descendant searches
            // of that folder reach it and everything imported beneath it.
            var modelResource = (ModelResource) Resource.CreateDefault(typeof(ModelResource), OrganizationProfile.Current);
            modelResource.Parent = solutionUpgradeContext.ImportFolder;

            // The solution context is disposed when this block ends, so everything resolved from
            // it must be used inside the block.
            using (var modelContext = CreateSolutionContext(
                solutionUpgradeContext.Solution,
                solutionUpgradeContext.ModulesToDeploy,
                modelResource,
                solutionUpgradeContext.SolutionMetadata))
            {
                // This is the model described by the solution, distinct from the freshly created
                // modelResource; settings flow from it into the new model.
                var solutionModel = modelContext.Resolve<ISolutionModelResources>().ModelResource;
                importResourceConfigurator.ConfigureNewModel(solutionUpgradeContext, modelResource, solutionModel);
                var upgradeContext = modelContext.Resolve<SolutionUpgradeModelSettingsCopier>();
                upgradeContext.CopySettings(solutionModel, modelResource);
                ResourcePropertiesHelper.OfTypeOrDefault<ModelResourceProperties>(modelResource.Properties.ExtendedProperties).SolutionMetadata = solutionUpgradeContext.SolutionMetadata;
                modelResource.Properties.UserModified = false; // Don't let this be considered a user saved resource.

                // Save Solution Resources.
                resourceRepository.SystemSaveOrCreate(modelResource);
                // Runs only after the new model has been saved or created.
                modelContext.Resolve<SolutionResourcesImporter>().ImportSolutionResources(modelResource);
            }

            // The search runs after the block above, so data sources brought in by the solution
            // resource import are included.
            var allDataSources = insecureResourceService
                .SearchDescendantResources(
                    solutionUpgradeContext.ImportFolder.Id,
                    new ResourceTypeFilter([typeof(DataSourceResource)]))
                .OfType<DataSourceResource>()
                .ToList();

            // First throws InvalidOperationException when no data source has the primary package
            // id; when several match, the first one returned by the search is used.
            var solutionDataSource = allDataSources
                .First(ds => ds.Data.PackageId == solutionUpgradeContext.PrimaryDataSourcePackageId);

            // Add an additional data source (this will ultimately become the primary data source) representing the exact same package. 
            var newDataSource = await ConfigurePrimaryDataSource(modelResource, solutionDataSource);

            // A using declaration, so the model scope lives until the method returns and still
            // serves the remapping at the end.
            using var modelScope = new ModelScopeFactory(this.scope).Create(modelResource);
            DeployAnalytics(solutionUpgradeContext, modelScope);
            await modelScope.Resolve<IPelvazoUsersModelRoleCreator>().CreateOrUpdate(System.Threading.CancellationToken.None);
            if (solutionUpgradeContext.ShouldEnableAllUserAccess)
                ConfigureModelRoles(modelResource);
            // Runs after role creation; it works against the model as resolved in this scope.
            CleanUpPipelineRelationships(modelScope.Resolve<IReadOnlyModel>(), modelScope.Resolve<IRepository>(), modelScope.Resolve<IPipelineRelationshipMutator>());

            // Make adjustments to resources several resources within the Solution import folder.
            this.insecureResourceService
                .SearchDescendantResources(solutionUpgradeContext.ImportFolder.Id)
                .ForEach(r => RemapReferencesToPrimaryDataSource(
                    modelScope.Resolve<IResourceRepository>(),
                    r,
                    solutionDataSource.Id,
                    newDataSource.Id));
        }

        /// <summary>
        /// Registered in the solution context only, so anything resolved there that asks this judge
        /// is told not to deploy roles.
        /// </summary>
        private sealed class NeverDeployRolesJudge : IShouldDeployRolesJudge
        {
            public bool ShouldDeployRoles => false;
        }

        /// <summary>
        /// The analytics resource found here is only a trigger: when the license lacks reporting,
        /// or the import folder holds no ModelAnalyticsResource, nothing is deployed.
        /// </summary>
        private void DeployAnalytics(SolutionUpgradeImportContext context, ILifetimeScope modelContext)
        {
            if (!this.isLicensedForReportingFeatureJudge.IsLicensedForReportingFeature)
                return; // skip deploying analytics...

            var solutionAnalytics = this.insecureResourceService
                .SearchDescendantResources(
                    context.ImportFolder.Id,
                    new ResourceTypeFilter([typeof(ModelAnalyticsResource)]))
                .OfType<ModelAnalyticsResource>()
                .FirstOrDefault();

            // Update the Analytics resource to latest.
            // The model's analytics deployer imports the analytics under the model into its parent, the import folder.
            if (solutionAnalytics != null)
                modelContext.Resolve<Controllers.Helper.IModelAnalyticsDeployer>().Deploy();
        }

        /// <summary>
        /// Resources with no pointer to the old id return without a save, so only affected
        /// resources are written. For example, pointers to A, B and A with A as the old id means
        /// two redirects and one save.
        /// </summary>
        private static void RemapReferencesToPrimaryDataSource(IResourceRepository resourceRepository, Resource remappingResource, Guid existingPrimaryDatasourceId, Guid primaryDatasourceId)
        {
            var pointers = remappingResource.GetResourcePointers().Where(p => p.Id == existingPrimaryDatasourceId).ToArray();
            if (!pointers.Any()) return;
            pointers.ForEach(p => p.RedirectToPersistedResource(primaryDatasourceId));
            resourceRepository.SystemSave(remappingResource);
        }

        /// <summary>
        /// Builds the replacement data source from the latest metadata for the same package and
        /// processor architecture. It points the model at the new data source, copies the old one's
        /// settings and source tables into it, then deletes the old one.
        /// </summary>
        private async Task<DataSourceResource> ConfigurePrimaryDataSource(ModelResource modelResource, DataSourceResource solutionDataSource)
        {
            var metadata = await this.dataSourceMetadataProvider.GetMetadataAsync(solutionDataSource.Data.PackageId, System.Threading.CancellationToken.None);
            IDataSourceState dataSourceState = this.dataSourceStateFactory.Create(solutionDataSource.Data.PackageId, solutionDataSource.Data.ProcessorArchitecture, metadata);

            // Create new data source, indicating it should be primary.
            var newDataSource = new DataSourceResource(this.importResourceConfigurator.PrimaryDataSourceName(solutionDataSource), dataSourceState);
            // The reference takes the new resource's id and name; the model is saved with it
            // before the data source itself is created.
            modelResource.PrimaryDataSource = new ResourceReference<DataSourceResource>(newDataSource.Id, newDataSource.Name);
            resourceRepository.SystemSave(modelResource);

            // Copying and the source-table update both read from solutionDataSource, so they must
            // run before its deletion below.
            this.solutionDataSourceSettingsCopier.CopySettings(solutionDataSource, newDataSource);
            newDataSource.Data.UpdateSourceTables(solutionDataSource.Data.SourceTables, solutionDataSource.Data.LastRefreshSourceSchemaSettingSummary);
            // Sharing the old data source's parent keeps the replacement under the import folder,
            // where the later remapping search looks.
            newDataSource.Parent = solutionDataSource.Parent;
            resourceRepository.SystemSaveOrCreate(newDataSource);

            // The deleted resource's Id stays readable on this object, which Import relies on when
            // it remaps pointers.
            resourceRepository.Delete(solutionDataSource);
            return newDataSource;
        }

        /// <summary>
        /// Each ModelRoleResource under the model is switched to all-member access and saved one by
        /// one, so an earlier role stays saved if a later save throws.
        /// </summary>
        private void ConfigureModelRoles(ModelResource model)
        {
            this.ModelRoleResources(model).ForEach(role =>
            {
                role.Data.AllMemberAccess = true;
                this.resourceRepository.SystemSave(role);
            });
        }

        /// <summary>
        /// The search is lazily enumerated; the filter together with OfType keeps only
        /// ModelRoleResource descendants of the given resource.
        /// </summary>
        private IEnumerable<ModelRoleResource> ModelRoleResources(Resource resource) => this.insecureResourceService.SearchDescendantResources(resource.Id, new ResourceTypeFilter([typeof(ModelRoleResource)])).OfType<ModelRoleResource>();

        /// <summary>
        /// The pipeline set is built once for membership checks. The loop removes relationships per
        /// pipeline, and then every pipeline is saved, whether or not it lost a relationship.
        /// </summary>
        private static void CleanUpPipelineRelationships(IReadOnlyModel model, IRepository repository, IPipelineRelationshipMutator relationshipMutator)
        {
            var allPipelines = model.AllPipelines.ToHashSet();
            model
                .AllPipelines
                .ForEach(p => RemovePipelineRelationshipsWithMissingPrimaryKey(p, allPipelines, relationshipMutator));
            model
                .AllPipelines
                .ForEach(repository.SystemSaveOrCreate);
        }

        /// <summary>
        /// Deletes, through the mutator, each relationship of this pipeline whose primary key is
        /// missing from the model's pipeline set.
        /// </summary>
        private static void RemovePipelineRelationshipsWithMissingPrimaryKey(IPipeline pipeline, ISet<IPipeline> allPipelines, IPipelineRelationshipMutator relationshipMutator)
        {
            pipeline
                .AllRelationships
                .Where(r => PrimaryKeyDoesNotExist(r, allPipelines))
                .ForEach(r => relationshipMutator.DeleteRelationship(pipeline, r.Id));
        }

        /// <summary>
        /// True when the key resolves to null or to a pipeline not in the set; for example, a key
        /// pointing at a pipeline that the model no longer lists counts as missing.
        /// </summary>
        private static bool PrimaryKeyDoesNotExist(IRelationship relationship, ISet<IPipeline> allPipelines)
        {
            var primaryKey = relationship.ResolvePrimaryKey();
            return primaryKey == null || !allPipelines.Contains(primaryKey);
        }

        /// <summary>
        /// The child scope supplies the solution, the new model and the metadata through the deploy
        /// module's factories. It also registers the modules to deploy and the judge that never
        /// deploys roles.
        /// </summary>
        private ILifetimeScope CreateSolutionContext(SolutionResource solutionResource, IModulesToDeploy modulesToDeploy, ModelResource modelResource, Maybe<SolutionMetadata> solutionMetadata) =>
            this.scope.BeginLifetimeScope(b =>
            {
                b.RegisterModule(new DeploySolutionModule(_ => solutionResource, _ => modelResource, _ => solutionMetadata));
                b.RegisterInstance<IModulesToDeploy>(modulesToDeploy);
                // SingleInstance here gives one RequiredModulesProvider shared by everything
                // resolved within this child scope.
                b.RegisterType<RequiredModulesProvider>().SingleInstance().As<IRequiredModulesProvider>();
                b.RegisterType<NeverDeployRolesJudge>().As<IShouldDeployRolesJudge>();
            });
    }
}
