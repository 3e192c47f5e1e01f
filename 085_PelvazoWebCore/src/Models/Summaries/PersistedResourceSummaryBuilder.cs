/*
 * Builds the summary tree for a stored resource, either as it is now or as it stood at a requested
 * revision time. BuildSummary reads the resource, picks a resource provider for that moment and
 * hands it with the starting resource to the async summary builder; the resulting name, type, icon
 * and children are then wrapped together with the resource's parent path.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries;

public class PersistedResourceSummaryBuilder : IPersistedResourceSummaryBuilder
{
    private readonly ISecureResourceService _resourceService;
    private readonly ISecurityService _security;
    private readonly IPermissionsProvider _permissions;
    private readonly IAsyncResourceSummaryBuilder _summaryBuilder;
    private readonly IThreadWebContext _threadWebContext;
    private readonly ResourceHistoryRepository _resourceHistoryRepository;
    private readonly IResourceAncestryService _resourceAncestry;
    private readonly IUserProvider _user;

    public PersistedResourceSummaryBuilder(ISecureResourceService resourceService, ISecurityService security, IPermissionsProvider permissions, IAsyncResourceSummaryBuilder summaryBuilder, IThreadWebContext threadWebContext, ResourceHistoryRepository resourceHistoryRepository, IResourceAncestryService resourceAncestry, IUserProvider user)
    {
        _resourceService = resourceService;
        _security = security;
        _permissions = permissions;
        _summaryBuilder = summaryBuilder;
        _threadWebContext = threadWebContext;
        _resourceHistoryRepository = resourceHistoryRepository;
        _resourceAncestry = resourceAncestry;
        _user = user;
    }

    public async Task<IResourceSummaryNode> BuildSummary(PersistedResourceSummary summaryResource, CancellationToken cancellationToken)
    {
        // The context scope stays open across both awaits and is disposed when the method returns.
        using var _ = _threadWebContext.Context();
        var resource = _resourceService.GetResourceForRead(summaryResource.ResourceId, _user.User);
        var summary = summaryResource.RevisionTime is not null
            ? await HistoricalSummary(resource.Id, summaryResource.RevisionTime.Value, cancellationToken).ConfigureAwait(false)
            : await CurrentSummary(resource, cancellationToken).ConfigureAwait(false);

        // The parent path comes from the current resource's properties even when the summary
        // itself is historical.
        return new ResourceSummaryNode(
            new ResourceDetails(
                summary.Name, 
                _resourceAncestry.LocalizedParentPath(resource.Properties), 
                summary.Type, 
                summary.IconUrl), 
            summary.Children);
    }

    private Task<IResourceNode> HistoricalSummary(Guid resourceId, DateTimeOffset revisionTime, CancellationToken cancellationToken)
    {
        // A new provider per call, so its history caches last for this one summary only;
        // VersionIndex.Head is passed as the conflict version.
        var resourceProvider = new HistoricalSummaryResourceProvider(
            _resourceHistoryRepository,
            revisionTime,
            VersionIndex.Head,
            _user.User);

        var historicalResource = resourceProvider.GetResource(resourceId);
        return _summaryBuilder.Build(historicalResource, resourceProvider, cancellationToken);
    }

    private Task<IResourceNode> CurrentSummary(Resource resource, CancellationToken cancellationToken)
    {
        // Wraps the secure service in a UserResourceService built with the user provider, so
        // lookups during the build go through it.
        return _summaryBuilder.Build(resource, 
            new CurrentSummaryResourceProvider(new UserResourceService(_resourceService, _security, _permissions, _user)),
            cancellationToken);
    }
}
