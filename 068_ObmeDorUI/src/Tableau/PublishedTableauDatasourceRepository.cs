/*
 * Keeps the model's single Tableau mappings resource in memory and persists it: for each old
 * repository id it holds the pushed datasource, the pushed workbook and the last processed
 * timestamp. Initialize loads the mappings resource found under the model resource, or creates and
 * saves a new one. It must run before any other member, because every other member reads
 * _mappingResource. All members take one static lock. Pushed and Save write the whole resource
 * back through SystemSave right after changing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;

namespace ObmeDor.UI.Tableau
{
    [InstancePerLifetimeScope]
    public class PublishedTableauDatasourceRepository : IPublishedTableauDatasourceRepository, ITableauPublishedWorkbookResourceMappings
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IResourceRepository resourceRepository;
        private readonly ModelResource modelResource;
        /// <summary>
        /// Static, so one lock is shared by every instance of this class, not one per lifetime
        /// scope.
        /// </summary>
        private static readonly object Lock = new();
        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        private TableauPublishedMappingsResource _mappingResource;

        public PublishedTableauDatasourceRepository(IInsecureResourceService insecureResourceService, IResourceRepository resourceRepository, ModelResource modelResource)
        {
            this.insecureResourceService = insecureResourceService;
            this.resourceRepository = resourceRepository;
            this.modelResource = modelResource;
        }

        public void Initialize()
        {
            lock (Lock)
            {
                // Searches all descendants of the model resource for mappings resources. Single
                // below throws when more than one exists, so at most one is expected per model.
                var childTempResources = insecureResourceService.SearchDescendantResources(modelResource.Id, new CachedResourceTypeFilter<TableauPublishedMappingsResource>()).Cast<TableauPublishedMappingsResource>().ToList();
                if (childTempResources.Any())
                    _mappingResource = childTempResources.Single();
                else
                {
                    // No mappings resource exists yet, so an empty one is built and parented to
                    // the model. The Guid in N format (32 hex digits, no hyphens) keeps the name
                    // unique.
                    _mappingResource = new TableauPublishedMappingsResource
                    {
                        Data = new TableauPublishedMappings(),
                        Parent = modelResource,
                        Name = new LocalizableString($"Tableau Mappings {Guid.NewGuid():N}")
                    };
                    // The create runs inside a system user scope, which ends when the using
                    // statement disposes it.
                    using (new SystemUserContext())
                        resourceRepository.Create(_mappingResource);
                }
            }
        }

        PushedWorkbook ITableauPublishedWorkbookResourceMappings.Retrieve(RepositoryId oldRepoId)
        {
            lock (Lock)
                return _mappingResource.Data.WorkbookMappings[oldRepoId];
        }

        public void Save(RepositoryId oldRepoId, PushedWorkbook workbook)
        {
            lock (Lock)
            {
                // Replaces any earlier workbook stored for the same old id, then saves the whole
                // resource.
                _mappingResource.Data.WorkbookMappings[oldRepoId] = workbook;
                resourceRepository.SystemSave(_mappingResource);
            }
        }

        public IDictionary<RepositoryId, PushedWorkbook> GetWorkbookMappings()
        {
            lock (Lock)
                return _mappingResource.Data.WorkbookMappings;
        }

        PushedDatasource IPublishedTableauDatasourceRepository.Retrieve(RepositoryId oldRepoId)
        {
            lock (Lock)
                return _mappingResource.Data.DatasourceMappings[oldRepoId];
        }

        public void Pushed(RepositoryId oldRepoId, PushedDatasource dataSource)
        {
            lock (Lock)
            {
                _mappingResource.Data.DatasourceMappings[oldRepoId] = dataSource;
                resourceRepository.SystemSave(_mappingResource);
            }
        }

        void IPublishedTableauDatasourceRepository.Refreshed(RepositoryId repositoryId, Maybe<DateTime> lastProcessedTimestamp)
        {
            lock (Lock)
            {
                // A present timestamp replaces the stored one. An absent one removes the entry, so
                // LastProcessedTimestamp then yields no value for this id.
                lastProcessedTimestamp.Do(timestamp =>
                {
                    _mappingResource.Data.LastProcessedTimestamp[repositoryId] = timestamp;
                }, () =>
                {
                    _mappingResource.Data.LastProcessedTimestamp.Remove(repositoryId);
                });
            }
        }

        Maybe<DateTime> IPublishedTableauDatasourceRepository.LastProcessedTimestamp(RepositoryId repositoryId)
        {
            lock (Lock)
                return _mappingResource.Data.LastProcessedTimestamp.GetMaybe(repositoryId);
        }
    }
}
