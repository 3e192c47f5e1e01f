/*
 * Finds the children of a parent data source whose resource type derives from a data-source
 * modeller resource. It then loads each one from the repository as an IDataSourceResource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources;

public class AdditionalDataSourcesProvider : IAdditionalDataSourcesProvider
{
    private readonly Repository.IRepository _repository;
    private readonly IInsecureResourceService _insecureResourceService;

    public AdditionalDataSourcesProvider(Repository.IRepository repository, IInsecureResourceService insecureResourceService)
    {
        _repository = repository;
        _insecureResourceService = insecureResourceService;
    }

    public IEnumerable<IDataSourceResource> GetAllAdditionalDataSources(Guid parentDataSourceResourceId)
    {
        // The search runs when this method is called, but each repository load is deferred. It
        // happens per child only when the caller enumerates the result, and again on every
        // re-enumeration.
        return _insecureResourceService.SearchChildResourcePropertiesDerivingFromType<ModellerResource<Core.Source.IDataSourceState>>(parentDataSourceResourceId).Select(r => _repository.LoadResource<IDataSourceResource>(r.Id));
    }
}
