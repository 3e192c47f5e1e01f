/*
 * Summarises a DisconnectedResourceSet with the file name, type name and icon URL given by the
 * caller, and accepts visitors like other summary references.
 */
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models.Summaries;

public class DisconnectedResourceSetSummary : IDisconnectedResourceSetSummary
{
    public DisconnectedResourceSetSummary(string fileName, string typeName, DisconnectedResourceSet resourceSet, string iconUrl)
    {
        FileName = fileName;
        TypeName = typeName;
        IconUrl = iconUrl;
        ResourceSet = resourceSet;
    }

    public string FileName { get; }

    public string TypeName { get; }
    
    public string IconUrl { get; }

    /// <summary>
    /// Leaves out the set's supporting folder, so only the other root entries are exposed, each
    /// unwrapped to its Resource.
    /// </summary>
    public IEnumerable<Resource> RootResources => ResourceSet.RootResources
        .Where(r => r != ResourceSet.SupportingFolder)
        .Select(r => r.Resource);

    public DisconnectedResourceSet ResourceSet { get; }

    /// <summary>
    /// The visitor's overload for this class is the one chosen.
    /// </summary>
    public T Accept<T>(IResourceSummaryReferenceVisitor<T> visitor)
    {
        return visitor.Visit(this);
    }
}
