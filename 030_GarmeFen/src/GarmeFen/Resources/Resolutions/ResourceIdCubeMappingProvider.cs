/*
 * Lazily builds cube and model-server mapping sets for a fixed list of resource ids, without a
 * resource context. The first read of ParentId, CubeMappingSet or ModelServerMappings, or the
 * first call to MapModelServer, runs Initialize once. Initialize gathers the given resources plus
 * their existing persisted references that are included when supporting, refreshes them, and
 * passes that same list to both factories. Later calls reuse the cached results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;
using Pelvazo.Query;

namespace GarmeFen.Resources.Resolutions
{
    /// <summary>
    /// A cube mapping provider w/o a resource context that maps resource id's as provided in the constructor
    /// </summary>
    public class ResourceIdCubeMappingProvider : ICubeMappingProvider
    {
        /// <summary>
        /// ToList enumerates the id sequence once, here, so later changes to the caller's sequence
        /// do not change what gets mapped.
        /// </summary>
        public ResourceIdCubeMappingProvider(IImportCubeMappingSetFactory cubeMappingSetFactory, IModelServerMappingSetFactory modelServerMappingSetFactory, IEnumerable<Guid> resourceIds)
        {
            _cubeMappingSetFactory = cubeMappingSetFactory;
            _modelServerMappingSetFactory = modelServerMappingSetFactory;
            _resourceIds = resourceIds.ToList();
        }
        
        public Guid ParentId
        {
            get
            {
                EnsureInitialized();
                return _parentId;
            }
        }

        public CubeMappingSet CubeMappingSet
        {
            get
            {
                EnsureInitialized();
                return _cubeMappingSet;
            }
        }

        public IReadOnlyCollection<ModelServerMapping> ModelServerMappings
        {
            get
            {
                EnsureInitialized();
                return _modelServerMappingSet.Mappings;
            }
        }

        public void MapModelServer(Guid modelId, Guid modelServerId, IResourceRepository resourceRepository)
        {
            // The mapping set is created only during initialization, so ensure it has run.
            EnsureInitialized();
            _modelServerMappingSet.MapServer(modelId, modelServerId, resourceRepository);
        }

        public void NotifyConnectionChanged(ConnectionKey connectionKey)
        {
        }

        [MemberNotNullWhen(true, nameof(_cubeMappingSet), nameof(_modelServerMappingSet), nameof(_parentId))]
        bool Initialized
        {
            [MemberNotNullWhen(true, nameof(_cubeMappingSet), nameof(_modelServerMappingSet), nameof(_parentId))]
            get => _initialized;
        }

        [MemberNotNull(nameof(_cubeMappingSet)), MemberNotNull(nameof(_modelServerMappingSet)), MemberNotNull(nameof(_parentId))]
        void EnsureInitialized()
        {
            // The flag is set only after Initialize returns, so if Initialize throws, the next
            // access runs it again.
            if (!Initialized)
            {
                Initialize();
                _initialized = true;
            }
        }

        [MemberNotNull(nameof(_cubeMappingSet)), MemberNotNull(nameof(_modelServerMappingSet)), MemberNotNull(nameof(_parentId))]
        void Initialize()
        {
            var resourceReferences = _resourceIds
                .Select(id => new ResourceReference<Resource>(id))
                .ToList<IResourceReference>();

            // DistinctBy keeps the first reference for each id, so the given resources come before
            // their persisted references. For ids A and B, where A references B and C, the list A,
            // B, B, C becomes A, B, C.
            var allReferences = resourceReferences
                .Concat(resourceReferences.SelectMany(rr => rr.ResourceForRead.GetPersistedReferences(true)).Where(rr => rr.ResourceExists && rr.ResourceForRead.IncludeIfSupporting))
                .DistinctBy(r => r.Id)
                .ToList();

            // Every reference is refreshed before the ancestry lookup and the factories read them.
            allReferences.ForEach(r => r.RefreshFromPersistence());

            // Only the given resources decide the common parent. Persisted references added above
            // are left out.
            _parentId = ResourceAncestry.Create(resourceReferences).FirstCommonParent.Id;

            _cubeMappingSet = _cubeMappingSetFactory.Create(allReferences);
            _modelServerMappingSet = _modelServerMappingSetFactory.Create(allReferences);
        }

        private readonly IReadOnlyList<Guid> _resourceIds;
        private Guid _parentId;

        private CubeMappingSet _cubeMappingSet;

        private IImportCubeMappingSetFactory _cubeMappingSetFactory;

        private IModelServerMappingSetFactory _modelServerMappingSetFactory;

        private ModelServerMappingSet _modelServerMappingSet;

        private bool _initialized;
    }
}
