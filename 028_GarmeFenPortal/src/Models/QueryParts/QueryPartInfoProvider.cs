using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// Captions and icons of query parts for one cube definition and the query parts beside them
/// (QueryPartInfoProviderFactory makes one per summary).
/// </summary>
public class QueryPartInfoProvider : IQueryPartInfoProvider
{
    public QueryPartInfoProvider(ICubeDefinition cubeDefinition, IEnumerable<IQueryPart> allQueryParts, ResourceProperties resourceProperties, IQueryPartSummaryIconProvider iconProvider)
    {
        _cubeDefinition = cubeDefinition;
        _allQueryParts = allQueryParts;
        _iconProvider = iconProvider;
        ResourceProperties = resourceProperties;
    }

    public ResourceProperties ResourceProperties { get; }

    /// <summary>
    /// As QueryPart.GetCaption: the part's name is brought up to date against the cube (and the
    /// parts it may refer to) first; with no cube the stored caption is returned as is.
    /// </summary>
    public string GetCaption(IQueryPart queryPart)
    {
        if (_cubeDefinition != null)
        {
            queryPart.UpdateName(_cubeDefinition, _allQueryParts);
        }

        return queryPart.Caption;
    }

    public string GetIconClass(IQueryPart queryPart) => _iconProvider.GetIconClass(_cubeDefinition, queryPart);

    private readonly ICubeDefinition _cubeDefinition;
    private readonly IEnumerable<IQueryPart> _allQueryParts;
    private readonly IQueryPartSummaryIconProvider _iconProvider;
}
