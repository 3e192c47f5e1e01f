/*
 * Lists and resolves OLAP data source connections visible to the current user.
 * GetAvailableConnectionIdentifiers searches an organization's visible OLAP resources and maps
 * each one to an identifier. GetServerConnectionInfo loads a single resource by id. All chains the
 * two: it resolves every listed identifier and drops those that give no connection info.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.DataSources;

[InstancePerDependency(As = new[] { typeof(IAnalysisServicesConnectionProvider)})]
public class OlapDataSourceConnectionProvider : IAnalysisServicesConnectionProvider
{
    private readonly IUserResourceService _resourceService;
    public OlapDataSourceConnectionProvider(IUserResourceService resourceService)
    {
        _resourceService = resourceService;
    }
    // FullName appends the folder path in parentheses, so "Sales" in folder "/Finance" becomes
    // "Sales (/Finance)".
    public IEnumerable<AnalysisServicesConnectionIdentifier> GetAvailableConnectionIdentifiers(Guid organizationId)
    {
        return _resourceService
            .SearchAllVisibleResourceProperties(new OrganizationId(organizationId), new CachedResourceTypeFilter<OlapDataSource>())
            .Select(
            rp => new AnalysisServicesConnectionIdentifier
            {
                Id = rp.Id,
                Name = rp.Name.Value,
                FullName = rp.Name.Value + $" ({rp.FolderPath})",
            });
    }

    public IServerConnectionInfo? GetServerConnectionInfo(Guid resourceId)
    {
        var resource = _resourceService.GetResourceForRead(resourceId);
        // Returns null, not a placeholder, when the resource is not an OLAP data source.
        return (resource as OlapDataSource)?.CreateServerConnectionInfo();
    }

    // Loads each listed resource one at a time, and NotNull drops ids whose resource is not an
    // OLAP data source.
    public IEnumerable<IServerConnectionInfo> All(Guid organizationId)
    {
        return GetAvailableConnectionIdentifiers(organizationId)
            .Select(id => GetServerConnectionInfo(id.Id))
            .NotNull();

    }
}
