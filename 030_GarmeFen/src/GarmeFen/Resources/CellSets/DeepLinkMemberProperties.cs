/*
 * Lists the member properties a cell set query must request so deep links can be formatted, one
 * for each format attribute of each hierarchy on the query's axes that has a deep link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.CellSets
{
  public class DeepLinkMemberProperties : IQueryMemberProperties
  {
    private CellSetResource resource;

    public DeepLinkMemberProperties(CellSetResource resource)
    {
      this.resource = resource;
    }

    public IEnumerable<IPelvazoMemberProperty> MemberProperties
    {
      get
      {
        var cubeDef = resource.CubeDef;
        // Without a cube definition no deep links can be looked up, so nothing is requested.
        if (cubeDef == null) return Array.Empty<PelvazoMemberProperty>();

        // A hierarchy with no deep link yields null here, which the fallback turns into no
        // properties.
        return resource.Query.Axes.Dimensionality()
          .SelectMany(hierarchy =>
            cubeDef.GetDeepLink(hierarchy)?.FormatAttributes.Select(
              a => new PelvazoMemberProperty { HierarchyUniqueName = hierarchy, PropertyName = a })
            ?? Array.Empty<PelvazoMemberProperty>());
      }
    }
  }
}
