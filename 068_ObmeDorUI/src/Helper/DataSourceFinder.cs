using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Finds a data source by its domain id through the scope's resource resolver and gives its reference state (as
/// DataSourceReferenceStateFactory builds one from a configured data source: domain id, resource id and name).
/// </summary>
public class DataSourceFinder : IDataSourceFinder
{
    private readonly IResourceResolver resourceResolver;

    public DataSourceFinder(IResourceResolver resourceResolver)
    {
        this.resourceResolver = resourceResolver;
    }

    public IDataSourceReferenceState FindDataSourceById(DomainObjectId id)
    {
        var resource = resourceResolver.Resolve<DataSourceResource>(id);
        return new DataSourceReferenceState(id, resource.Id.Value, resource.Name);
    }
}
