/*
 * Deploys the analytics package stored under a model into the model's parent resource, and reports
 * whether that package is already there. The stored analytics resource is looked up lazily among
 * the model's descendants and reused by every member. Deploy unpacks its binary data into a
 * disconnected set, drops types that are not exportable, and imports the rest into the parent with
 * merge-and-overwrite. It then maps cube connections and redirects broken references that point
 * under the package's recorded model path to the matching resources under the current model,
 * saving each resource it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// A new instance per resolution means the lazily loaded analytics resource is cached only for
    /// this instance's lifetime.
    /// </summary>
    [Autofac.AttributeExtensions.InstancePerDependency]
    public class ModelAnalyticsDeployer : IModelAnalyticsDeployer
    {
        private readonly Resources.IModelResource _modelResource;
        private readonly IDisconnectedResourceSetFactory _disconnectedResourceSetFactory;
        private readonly IImportExport _importExport;
        private readonly IInsecureResourceService _insecureResourceService;

        /// <summary>
        /// Wrapping the search in Lazy means it runs at most once, on first use by Deploy, the
        /// reference helpers or DeploymentState. The value is null when the model has no analytics
        /// descendant.
        /// </summary>
        private readonly Lazy<Resources.ModelAnalyticsResource> _analytics;
        private readonly ICanMapCubeConnections _canMapCubeConnections;

        private readonly IResourceTypeInfoManager _resourceTypeInfoManager;
        private readonly IResourceAncestryService _resourceAncestryService;
        private readonly IResourceRepository _resourceSaver;

        public ModelAnalyticsDeployer(
            Resources.IModelResource modelResource,
            IDisconnectedResourceSetFactory disconnectedResourceSetFactory,
            IImportExport importExport,
            IInsecureResourceService insecureResourceService,
            ICanMapCubeConnections canMapCubeConnections,
            IResourceTypeInfoManager resourceTypeInfoManager,
            IResourceAncestryService resourceAncestryService,
            IResourceRepository resourceSaver)
        {
            _modelResource = modelResource;
            _disconnectedResourceSetFactory = disconnectedResourceSetFactory;
            _importExport = importExport;
            _insecureResourceService = insecureResourceService;
            _canMapCubeConnections = canMapCubeConnections;
            _resourceTypeInfoManager = resourceTypeInfoManager;
            _resourceSaver = resourceSaver;
            _resourceAncestryService = resourceAncestryService;

            _analytics = new Lazy<Resources.ModelAnalyticsResource>(LoadAnalytics);
        }

        /// <summary>
        /// May be null, which DeploymentState reports as ModelHasNoAnalytics.
        /// </summary>
        private Resource DeploymentTarget => _modelResource.Parent;

        private Resources.ModelAnalyticsResource LoadAnalytics()
        {
            // SingleOrDefault yields null when no analytics resource exists and throws when there
            // is more than one.
            return
                _insecureResourceService.SearchDescendantResources(
                        _modelResource.Id,
                        new CachedResourceTypeFilter<Resources.ModelAnalyticsResource>())
                    .OfType<Resources.ModelAnalyticsResource>()
                    .SingleOrDefault();
        }

        /// <summary>
        /// Expects an analytics resource to exist, for example when DeploymentState is not
        /// ModelHasNoAnalytics; a null value fails on the BinaryData access.
        /// </summary>
        public void Deploy()
        {
            // import the resource set
            var resources = _disconnectedResourceSetFactory.Create(_analytics.Value.BinaryData);

            // Non-exportable resources are filtered out before import, so they are never written
            // to the target.
            resources.RemoveWhere(r => !_resourceTypeInfoManager.GetTypeInfo(r.Resource.GetType()).IsExportable);

            // Connections will be mapped to one of the current subscriptions connections as we import the resource
            var importResult = _importExport.Import(resources, DeploymentTarget, ConflictResolution.MergeAndOverwrite).ImportedResources.ToList();
            // ToList on the line above runs the import once, so connection mapping and the
            // reference redirect below work on the same imported objects.
            _canMapCubeConnections.MapCubeConnectionsAndSave(importResult);


            RedirectReferencesToResourcesInModelAndSave(importResult.Select(r => r.ResourceForWrite));
        }

        /// <summary>
        /// Builds a lookup of every model descendant keyed by name, parent path and type, e.g.
        /// "A|/M/Views|Cube" maps to that resource's Id. ToDictionary throws if two descendants
        /// share a key.
        /// </summary>
        private void RedirectReferencesToResourcesInModelAndSave(IEnumerable<Resource> resources)
        {
            // Look for any references to 'analytics' resources in the model and redirect them to now imported analytics resource
            var modelResources = _insecureResourceService
                .SearchDescendantResourceProperties(_modelResource.Id)
                .ToDictionary(r => LookupKey(r.Name, _resourceAncestryService.ParentPath(r), r.ResourceType), r => r.Id);

            // Keeps only resources with at least one broken reference. ToList fixes each reference
            // list, so the objects redirected below are the ones held by the resource that is
            // saved.
            var resourcesWithBrokenReferences = resources
                .Select(
                    r => 
                        (Resource: r, 
                            Refs: GetBrokenReferencesToModelResources(r).ToList()))
                .Where(r => r.Refs.Any())
                .ToList();

            // The current model's path replaces the package's recorded model path when folder
            // paths are rebuilt.
            var modelResourcePath = _resourceAncestryService.ResourcePath(_modelResource.Properties);

            foreach (var resourceWithReferences in resourcesWithBrokenReferences)
            {
                // Redirect broken references
                resourceWithReferences.Refs.ForEach(
                    reference =>
                    {
                        var folderPath = GetFolderPathForCurrentModel(reference, modelResourcePath);

                        // The key has the same shape as the dictionary keys. A reference with no
                        // match stays unchanged, but its resource is still saved.
                        if (modelResources.TryGetValue(LookupKey(reference.Name, folderPath, reference.ResourceTypeName), out var modelResourceId))
                        {
                            reference.RedirectToPersistedResource(modelResourceId);
                        }
                    });

                // Save the original resource
                _resourceSaver.SystemSave(resourceWithReferences.Resource);
            }
        }

        /// <summary>
        /// Selects references whose target is missing and whose folder lies under the model path
        /// recorded in the package. A null FolderPath is excluded through the ?? false.
        /// </summary>
        private IEnumerable<IResourceReference> GetBrokenReferencesToModelResources(Resource resource)
        {
            return resource.GetPersistedReferences(false)
                .Where(r => !r.ResourceExists)
                .Where(r => r.FolderPath?.StartsWith(_analytics.Value.ModelResourcePathInReferences) ?? false);
        }

        private string GetFolderPathForCurrentModel(IResourceReference reference, string modelResourcePath)
        {
            // Swaps the recorded prefix for the current model path: recorded "/Old/M", current
            // "/New/M" and folder "/Old/M/Views" give "/New/M/Views". This relies on the prefix
            // check in GetBrokenReferencesToModelResources.
            return modelResourcePath + reference.FolderPath.Substring(_analytics.Value.ModelResourcePathInReferences.Length);
        }

        private static string LookupKey(ILocalizableString name, string folderPath, string resourceType)
        {
            // Names use DefaultCultureValue, so the key does not depend on the current culture.
            return name.DefaultCultureValue + "|" + folderPath + "|" + resourceType;
        }

        public AnalyticsDeploymentState DeploymentState
        {
            get
            {
                // The null check comes first because RootResourcesNames is read from the same
                // value.
                if (_analytics.Value == null || !_analytics.Value.RootResourcesNames.Any() || DeploymentTarget == null)
                {
                    return AnalyticsDeploymentState.ModelHasNoAnalytics;
                }

                var deployedResources = DeploymentTarget.GetChildResourceProperties()
                    .Select(p => p.Name.DefaultCultureValue);

                // A single root name matching a child name of the target counts as deployed, even
                // if other roots are absent.
                var isDeployed = _analytics.Value.RootResourcesNames
                    .Intersect(deployedResources)
                    .Any();

                return isDeployed
                    ? AnalyticsDeploymentState.AnalyticsDeployed
                    : AnalyticsDeploymentState.AnalyticsNotDeployed;
            }
        }
    }
}
