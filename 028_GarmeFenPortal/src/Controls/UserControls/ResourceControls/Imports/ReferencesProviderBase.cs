using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    /// <summary>
    /// The references a set of resources makes (written from its callers: ImportReferencesProvider,
    /// SpecificResourcesReferencesProvider, MapResourcesController, ReferencedResourceTreeBuilder, ImportController).
    /// Every persisted reference of the set's resources (nested ones too) counts, missing ones included, once per
    /// referenced id; references to system-only resources are left out (the system provides those on every server,
    /// so they are neither missing nor to be mapped).
    /// </summary>
    public abstract class ReferencesProviderBase : IReferencesProvider
    {
        protected ReferencesProviderBase(IResourceTypeInfoManager resourceTypeInfoManager, ISystemResourceProvider systemResourceProvider)
        {
            ResourceTypeInfoManager = resourceTypeInfoManager;
            SystemResourceProvider = systemResourceProvider;
        }

        protected IResourceTypeInfoManager ResourceTypeInfoManager { get; }

        protected ISystemResourceProvider SystemResourceProvider { get; }

        /// <summary>The resources whose references are listed.</summary>
        protected abstract IEnumerable<Resource> AllResources { get; }

        public IReadOnlyCollection<IResourceReference> GetAllReferences()
        {
            return References(AllResources.ToList())
                .Select(pair => pair.Reference)
                .DistinctBy(reference => reference.Id)
                .ToList();
        }

        /// <summary>Each referenced id with the set's resources referencing it (each resource once).</summary>
        public ILookup<Guid, Resource> GetDependents()
        {
            return References(AllResources.ToList())
                .DistinctBy(pair => (pair.Reference.Id, pair.Resource.Id))
                .ToLookup(pair => pair.Reference.Id, pair => pair.Resource);
        }

        private IEnumerable<(Resource Resource, IResourceReference Reference)> References(IReadOnlyCollection<Resource> resources)
        {
            return resources
                .SelectMany(resource => resource.GetPersistedReferences(recursive: true).Select(reference => (resource, reference)))
                .Where(pair => !SystemResourceProvider.IsSystemOnly(pair.reference.Id));
        }
    }
}
