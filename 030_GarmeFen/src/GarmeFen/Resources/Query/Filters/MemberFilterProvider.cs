/*
 * Supplies a static filter that restricts a query to one member on one catalog; the constructor
 * rejects a null member or one without a hierarchy.
 */
using System;
using System.Collections.Generic;

using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Exceptions;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace GarmeFen.Resources.Query.Filters
{
  [Serializable]
  public class MemberFilterProvider : IFilterProvider
  {
    public IPelvazoMember Member { get; set; }
    public string Catalog { get; }

    public MemberFilterProvider(IPelvazoMember member, string catalog)
    {
      if (member == null)
        throw new ArgumentNullException(nameof(member), "member cannot be null");
      if (member.Hierarchy.IsNullOrEmpty())
        throw new ArgumentException("member must have a hierarchy", nameof(member));

      Member = member;
      Catalog = catalog;
    }

    public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
    {
      // Only when the requested catalog equals the stored one exactly does this yield a single
      // Static-precedence filter, built from the member's unique name and hierarchy. Any other
      // catalog gets no filter.
      if (catalog == Catalog)
        yield return new StaticFilter(FilterPrecedenceType.Static, new SetList(
          new SetComponentContainerSet(new Member(Member.UniqueName, Member.Hierarchy))));
    }

    public void RunDiagnostics(ICubeConnectionInfo connection)
    {
    }
  }
}
