/*
 * Delegate that creates a query part info provider from a cube definition, all query parts and
 * resource properties, the same three inputs the root summary builder takes.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Models.QueryParts
{
    public delegate IQueryPartInfoProvider QueryPartInfoProviderFactory(
        ICubeDefinition cubeDefinition,
        IEnumerable<IQueryPart> allQueryParts,
        ResourceProperties resourceProperties);
}
