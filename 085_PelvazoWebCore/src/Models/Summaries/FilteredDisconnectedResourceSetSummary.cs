/*
 * Narrows a parent disconnected set summary to a single resource: file name, type, icon and the
 * underlying set all come from the parent, and only the roots differ.
 */
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models.Summaries;

public class FilteredDisconnectedResourceSetSummary : IDisconnectedResourceSetSummary
{
    private readonly IDisconnectedResourceSetSummary _parentResourceSet;
    private readonly Guid _resourceId;

    public FilteredDisconnectedResourceSetSummary(IDisconnectedResourceSetSummary parentResourceSet, Guid resourceId)
    {
        _parentResourceSet = parentResourceSet;
        _resourceId = resourceId;
    }

    public string FileName => _parentResourceSet.FileName;

    public string TypeName => _parentResourceSet.TypeName;

    public string IconUrl => _parentResourceSet.IconUrl;

    /// <summary>
    /// Searches every resource in the set, not only roots, so a nested resource can become the lone
    /// root; an id absent from the set yields no roots.
    /// </summary>
    public IEnumerable<Resource> RootResources => _parentResourceSet.ResourceSet.AllResources.Where(r => r.Id == _resourceId);

    public DisconnectedResourceSet ResourceSet => _parentResourceSet.ResourceSet;

    public T Accept<T>(IResourceSummaryReferenceVisitor<T> visitor)
    {
        return visitor.Visit(this);
    }
}
