/*
 * Moves the child data sources of the data sources being deleted under the model resource. Domain
 * ids are first mapped to the resource ids of the matching data source resources. Every data
 * source whose parent is one of those resources is then loaded for write, given the model resource
 * as its parent, and saved.
 */
using ObmeDor.UI.Commands;
using System;
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources.Repository;

// Its interface sits in ObmeDor.UI.Commands, so the IFoo -> Foo convention misses it (DeleteDataSourceCommand).
[InstancePerDependency(As = new[] { typeof(IAdditionalDataSourceParenter) })]
public class AdditionalDataSourceParenter(
    IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
    IUserResourceService resourceService,
    IResourceRepository resourceRepository,
    IModelResource resource) : IAdditionalDataSourceParenter
{
    private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
    private readonly IUserResourceService _resourceService = resourceService;
    private readonly IResourceRepository _resourceRepository = resourceRepository;
    private readonly IModelResource _resource = resource;

    public void ParentAdditionalDataSourcesToModel(IEnumerable<DomainObjectId> dataSourceIdsForDeletion)
    {
        GetResourceIdsOfAdditionalDataSources(dataSourceIdsForDeletion).ForEach(
            id => {
                var additionalDataSource = _resourceService.GetForWrite<DataSourceResource>(id);
                // Fetched for write on each pass of the loop. For example, deleting one data
                // source whose resource has children A and B re-parents and saves A and B, and
                // loads the model resource twice.
                var modelResource = _resourceService.GetForWrite<ModelResource>(_resource.Id);

                additionalDataSource.Parent = modelResource;
                _resourceRepository.SaveOrCreate(additionalDataSource);
                });
    }

    private IEnumerable<Guid> GetResourceIdsOfAdditionalDataSources(IEnumerable<DomainObjectId> dataSourceIdsForDeletion)
    {
        // A set gives constant-time lookups and merges duplicate ids. An empty input leads to no
        // matches, so nothing is saved.
        var domainIdsOfDeletedDataSources = dataSourceIdsForDeletion.Select(id => id.Value).ToHashSet();

        var resourceIdsOfDeletedDataSources = _modelSubResourcePropertiesProvider.DataSources.Where(
                dsp => domainIdsOfDeletedDataSources.Contains(dsp.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>()!.DomainId))
            .ToHashSet(p => p.Id);

        // Returned lazily, so this query runs only as the ForEach in
        // ParentAdditionalDataSourcesToModel enumerates it.
        return _modelSubResourcePropertiesProvider.DataSources.Where(dsp => resourceIdsOfDeletedDataSources.Contains(dsp.Parent.Id))
                    .Select(p => p.Id);
    }
}
