/*
 * Imports the resources required by the selected solution modules into a destination model. It
 * first deletes, from every required resource, the tags named after modules marked for removal and
 * clears their user-modified flag. It then imports the required model resources, plus role
 * resources when roles are to be deployed, with unlicensed content removed. Analytics resources
 * are pointed at the newly imported model IDs, pruned of dangling optional references, packed into
 * one serialized analytics blob under the model and saved. The result lists the imported model
 * resources, plus that blob when there are analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Resources.ImportExport;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public partial class SolutionResourcesImporter
    {
        private readonly IImportExport _importExport;
        private readonly ISolutionResourcesForSelectedModules _solutionResourcesForSelectedModules;
        private readonly NonSavingResourceTagManager _resourceTagManager;
        private readonly IModulesForRemovalProvider _modulesForRemovalProvider;
        private readonly ISolutionRoleResources _solutionRoleResources;
        private readonly IShouldDeployRolesJudge _deployRolesJudge;
        private readonly IResourceRepository _resourceRepository;
        private readonly IResourceAncestryService _resourceAncestryService;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IZippedXmlDisconnectedResourceSetSerializer _serializer;
        private readonly IResourceTypeInfoManager _resourceTypeInfoManager;

        public SolutionResourcesImporter(IImportExport importExport, ISolutionResourcesForSelectedModules solutionResourcesForSelectedModules, NonSavingResourceTagManager resourceTagManager, IModulesForRemovalProvider modulesForRemovalProvider, ISolutionRoleResources solutionRoleResources, IShouldDeployRolesJudge deployRolesJudge, IResourceRepository resourceRepository, IResourceAncestryService resourceAncestryService, IInsecureResourceService insecureResourceService, IZippedXmlDisconnectedResourceSetSerializer serializer, IResourceTypeInfoManager resourceTypeInfoManager)
        {
            _importExport = importExport;
            _solutionResourcesForSelectedModules = solutionResourcesForSelectedModules;
            _resourceTagManager = resourceTagManager;
            _modulesForRemovalProvider = modulesForRemovalProvider;
            _solutionRoleResources = solutionRoleResources;
            _deployRolesJudge = deployRolesJudge;
            _resourceRepository = resourceRepository;
            _resourceAncestryService = resourceAncestryService;
            _insecureResourceService = insecureResourceService;
            _serializer = serializer;
            _resourceTypeInfoManager = resourceTypeInfoManager;
        }

        /// <summary>
        /// Tags and flags are changed on the source resources before the disconnected set is built,
        /// so the imported copies carry the cleaned state.
        /// </summary>
        public IEnumerable<IResourceReference> ImportSolutionResources(ModelResource destinationModelResource)
        {
            CleanupTags();

            ClearUserModifiedFlag();

            DisconnectedResourceSet disconnectedResourceSet = new DisconnectedResourceSet(new FullyLicensedPreparedResourceSet(ModelResourcesToImport, Enumerable.Empty<Resource>()));

            LicensingController.RemoveUnlicensedContent(disconnectedResourceSet);

            // The OldToNewResourceIdMap from this import is what later lets analytics references
            // be redirected to the model's new copies.
            ImportResult modelResourceImportResult = _importExport.Import(disconnectedResourceSet, destinationModelResource, ConflictResolution.MergeAndOverwrite);

            List<Resource> analytics = AnalyticsResourcesToImport.ToList();

            // With no analytics, nothing under the model's analytics is touched and only the model
            // import result is returned.
            if (!analytics.Any())
            {
                return modelResourceImportResult.ImportedResources;
            }

            // The saved analytics blob is appended as a persisted reference after the imported
            // model resources.
            return modelResourceImportResult.ImportedResources.Append(new ResourceReference<Resource>(CreateAnalyticsUnderModel(destinationModelResource, analytics, modelResourceImportResult.OldToNewResourceIdMap), ResourceReferenceType.Persisted));
        }

        /// <summary>
        /// References are redirected and pruned before export, so the serialized blob points at the
        /// destination model's copies rather than the source IDs.
        /// </summary>
        private Resource CreateAnalyticsUnderModel(ModelResource destinationModelResource, IReadOnlyList<Resource> analyticsResources, IReadOnlyDictionary<Guid, Guid> modelResourceOldToNewResourceIdMap)
        {
            RemoveExistingAnalyticsResource(destinationModelResource);
            RedirectReferencesToResourcesInModel(analyticsResources, modelResourceOldToNewResourceIdMap);
            RemoveInvalidOptionalReferences(analyticsResources);
            var analyticsImport = CreateAnalyticsResource(destinationModelResource, analyticsResources);
            _resourceRepository.SystemSaveOrCreate(analyticsImport);
            return analyticsImport;
        }

        /// <summary>
        /// For example, if the map holds old A mapped to new B, each persisted reference with Id A
        /// is redirected to B and refreshed. References whose Id is not a key in the map keep their
        /// target.
        /// </summary>
        private static void RedirectReferencesToResourcesInModel(IReadOnlyList<Resource> resources, IReadOnlyDictionary<Guid, Guid> modelResourceOldToNewResourceIdMap)
        {
            resources.SelectMany(r => r.GetPersistedReferences(false))
                            .Where(r => modelResourceOldToNewResourceIdMap.ContainsKey(r.Id))
                            .ForEach(r =>
                            {
                                r.RedirectToPersistedResource(modelResourceOldToNewResourceIdMap[r.Id]);
                                r.RefreshFromPersistence();
                            });
        }

        /// <summary>
        /// Concat does not remove duplicates, so a resource that is both a required model resource
        /// and a role resource appears twice in the set.
        /// </summary>
        private IEnumerable<Resource> ModelResourcesToImport => _solutionResourcesForSelectedModules.RequiredModelResources.Concat(RoleRelatedToImport);

        /// <summary>
        /// An empty array when roles are not deployed means role resources are neither imported
        /// with the model nor excluded from analytics.
        /// </summary>
        private IReadOnlyList<Resource> RoleRelatedToImport => _deployRolesJudge.ShouldDeployRoles ? _solutionRoleResources.RoleResourcesAndDependencies : Array.Empty<Resource>();

        /// <summary>
        /// Except drops analytics resources already imported as role resources. It also yields each
        /// remaining resource only once.
        /// </summary>
        private IEnumerable<Resource> AnalyticsResourcesToImport => _solutionResourcesForSelectedModules.RequiredAnalyticsResources.Except(RoleRelatedToImport);

        private void CleanupTags()
        {
            _solutionResourcesForSelectedModules.AllRequiredResources.ForEach(RemoveTags);
        }

        private void RemoveTags(Resource resource)
        {
            // One tag is deleted per module marked for removal, the tag name being the module's
            // Name.
            _modulesForRemovalProvider.ModulesForRemoval.ForEach(m => RemoveTag(m.Name, resource));
        }

        private void RemoveTag(string tagName, Resource resource)
        {
            _resourceTagManager.DeleteTag(resource, tagName);
        }

        /// <summary>
        /// Resets UserModified on every required resource, including analytics and role ones.
        /// </summary>
        private void ClearUserModifiedFlag()
        {
            _solutionResourcesForSelectedModules.AllRequiredResources.ForEach(r => r.Properties.UserModified = false);
        }

        /// <summary>
        /// The ID set is built once for all resources. For example, an analytics resource with
        /// optional references to X and Y, where only X is among the analytics, keeps X and loses
        /// Y.
        /// </summary>
        private static void RemoveInvalidOptionalReferences(IReadOnlyList<Resource> analyticsResources)
        {
            HashSet<Guid> allResourceIds = analyticsResources.Select(r => r.Id).ToHashSet();
            analyticsResources.ForEach(r => RemoveInvalidOptionalReferences(r, allResourceIds));
        }

        private static void RemoveInvalidOptionalReferences(Resource resource, IEnumerable<Guid> allResourceIds)
        {
            // The missing references are collected into a set before removal, so the optional
            // references are fully enumerated before the resource is changed.
            HashSet<IResourceReference> missingResourceReferences = resource.GetOptionalResourceReferences().Where(r => !allResourceIds.Contains(r.Id)).ToHashSet();
            resource.RemoveOptionalResourceReferences(missingResourceReferences);
        }

        /// <summary>
        /// Each call makes a new Id. RootResourcesNames holds the default-culture names of
        /// parentless resources whose type is exportable.
        /// </summary>
        private Blob CreateAnalyticsResource(ModelResource destinationModelResource, IReadOnlyList<Resource> analyticsForImport)
        {
            var binaryData = LocalExport(new FullyLicensedPreparedResourceSet(analyticsForImport, Enumerable.Empty<Resource>()));
            return new ModelAnalyticsResource
            {
                Id = Guid.NewGuid(),
                Name = new GarmeFen.Core.Localization.LocalizableString(Localization.ModelWizardText.Analytics),
                BinaryData = binaryData,
                RootResourcesNames = analyticsForImport.Where(r => r.Parent == null && _resourceTypeInfoManager.GetTypeInfo(r.GetType()).IsExportable).Select(r => r.Name.DefaultCultureValue).ToArray(),
                ModelResourcePathInReferences = _resourceAncestryService.ResourcePath(destinationModelResource.Properties),
                Parent = destinationModelResource
            };
        }

        private byte[] LocalExport(IPreparedResourceSet preparedResourceSet)
        {
            var disconnected = new DisconnectedResourceSet(preparedResourceSet);
            // OriginalParentId is overwritten on every item before serializing with the latest
            // export version.
            disconnected.AllResourceItems.ForEach(i => i.OriginalParentId = Guid.Empty);
            return _serializer.Serialize(disconnected, ExportVersion.Latest);
        }
    }
}
