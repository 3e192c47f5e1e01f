/*
 * Imports a solution's resources into an existing model and merges the solution's own primary data
 * source into the model's existing one. ImportModel runs inside a thread web context. It imports
 * and maps the resources, copies model settings, points the model at the existing data source and
 * stores the solution metadata. It then finds the imported copy of the primary data source and
 * redirects pointers from that copy to the existing source. Finally it copies settings across,
 * moves the existing source under the copy's parent and deletes the copy, which the lookup needs
 * to have been imported first.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ModelImporter
    {
        /// <summary>
        /// Holds the solution's resources. Its PrimaryDataSource.Data.Id identifies which imported
        /// resource is the solution's primary data source.
        /// </summary>
        private readonly ISolutionModelResources solutionModelResources;
        private readonly ModelResource modelResource;
        /// <summary>
        /// The existing data source that survives the import. The imported copy's pointers are
        /// redirected to it, and the copy's settings and parent are moved onto it.
        /// </summary>
        private readonly DataSourceResource primaryDataSource;
        private readonly IResourceRepository resourceRepository;
        private readonly SolutionResourcesImporter solutionResourcesImporter;
        private readonly IThreadWebContext context;
        private readonly ICanMapCubeConnections canMapCubeConnections;
        private readonly ISolutionDataSourceSettingsCopier dataSourceSettingsCopier;
        private readonly ISolutionModelSettingsCopier modelSettingsCopier;
        /// <summary>
        /// Written into the model's properties as is, so an empty Maybe is stored as empty.
        /// </summary>
        private readonly Maybe<SolutionMetadata> solutionMetadata;

        public ModelImporter(ISolutionModelResources solutionModelResources,
                             ModelResource modelResource,
                             DataSourceResource primaryDataSource,
                             IResourceRepository resourceRepository,
                             SolutionResourcesImporter solutionResourcesImporter,
                             IThreadWebContext context,
                             ICanMapCubeConnections canMapCubeConnections,
                             ISolutionDataSourceSettingsCopier dataSourceSettingsCopier,
                             ISolutionModelSettingsCopier modelSettingsCopier,
                             Maybe<SolutionMetadata> solutionMetadata)
        {
            this.solutionModelResources = solutionModelResources;
            this.modelResource = modelResource;
            this.primaryDataSource = primaryDataSource;
            this.resourceRepository = resourceRepository;
            this.solutionResourcesImporter = solutionResourcesImporter;
            this.context = context;
            this.canMapCubeConnections = canMapCubeConnections;
            this.dataSourceSettingsCopier = dataSourceSettingsCopier;
            this.modelSettingsCopier = modelSettingsCopier;
            this.solutionMetadata = solutionMetadata;
        }
        public void ImportModel()
        {
            using (context.Context())
            {
                // This rename happens before ImportSolutionResources runs, so anything the import
                // reads from the solution's primary data source sees the existing source's name.
                solutionModelResources.PrimaryDataSource.Name = primaryDataSource.Name;

                // ToList materializes the references once. They are reused for cube mapping, for
                // the primary lookup and for remapping.
                var resourceReferences = solutionResourcesImporter.ImportSolutionResources(modelResource).ToList();
                
                canMapCubeConnections.MapCubeConnectionsAndSave(resourceReferences);
                modelSettingsCopier.CopySettings(solutionModelResources.ModelResource, modelResource);

                // The model is expected to carry ModelResourceProperties, because the result is
                // used below without a null check. This change and the PrimaryDataSource change
                // are saved together by the SystemSaveOrCreate that follows.
                var modelProperties = modelResource.Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>();
                modelResource.PrimaryDataSource = new ResourceReference<DataSourceResource>(primaryDataSource.Id);
                modelProperties.SolutionMetadata = solutionMetadata;
                resourceRepository.SystemSaveOrCreate(modelResource);

                // Single throws unless exactly one imported resource matches the solution's
                // primary data source.
                var importedPrimaryDataSource = FindDataSourceBySolutionPrimaryDataSource(resourceReferences);
                
                // Every imported resource is checked, including the imported primary copy itself.
                // Only resources whose pointers change are saved.
                resourceReferences.ForEach(r =>
                {
                    RemapReferencesToPrimaryDataSource(r.ResourceForRead, importedPrimaryDataSource.Id);
                });
                dataSourceSettingsCopier.CopySettings(importedPrimaryDataSource, primaryDataSource);
                // The existing data source takes over the copy's parent, so it sits where the
                // import placed the copy. It is saved before the copy is deleted.
                primaryDataSource.Parent = importedPrimaryDataSource.Properties.Parent;
                resourceRepository.SystemSaveOrCreate(primaryDataSource);
                // The copy is deleted last, after the imported resources that pointed to it have
                // been redirected and saved.
                resourceRepository.Delete(importedPrimaryDataSource);
            }
        }

        /// <summary>
        /// Collects the pointers that target the imported copy's id and redirects each one to the
        /// existing primary data source. The resource is saved only if at least one pointer
        /// matched. For example, a resource with pointers to the copy and to some other resource
        /// has one pointer redirected and is saved once. A resource with no such pointer is not
        /// saved.
        /// </summary>
        private void RemapReferencesToPrimaryDataSource(Resource remappingResource, Guid existingPrimaryDataSourceId)
        {
            var resourcePointers = remappingResource.GetResourcePointers()
                                                    .Where(p => p.Id == existingPrimaryDataSourceId)
                                                    .ToList();
            if (resourcePointers.Any())
            {
                resourcePointers.ForEach(p => p.RedirectToPersistedResource(primaryDataSource.Id));

                resourceRepository.SystemSaveOrCreate(remappingResource);
            }
        }

        /// <summary>
        /// References whose ResourceForRead is null are skipped. The cast assumes that the single
        /// match is a DataSourceResource.
        /// </summary>
        private DataSourceResource FindDataSourceBySolutionPrimaryDataSource(IEnumerable<IResourceReference> resources)
        {
            return (DataSourceResource)resources.Select(r => r.ResourceForRead)
                                                .NotNull()
                                                .Single(IsPrimaryDataSource);
        }

        /// <summary>
        /// A resource matches when its data source properties have a DomainId equal to the solution
        /// primary data source's data Id. A resource without DataSourceResourceProperties never
        /// matches.
        /// </summary>
        private bool IsPrimaryDataSource(Resource resource)
        {
            var dataSourceProperties = resource.Properties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>();
            return dataSourceProperties != null
                   && dataSourceProperties.DomainId == solutionModelResources.PrimaryDataSource.Data.Id;
        }
    }
}
