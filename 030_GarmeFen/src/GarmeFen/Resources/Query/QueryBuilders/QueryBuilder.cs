/*
 * Query builder that, after each single set is added to a set list, asks the query to refresh its
 * dimensionality, then returns the base call's result unchanged.
 */
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using ICubeConnectionInfo = GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo;

namespace GarmeFen.Resources.Query.QueryBuilders;

public class QueryBuilder : QueryPartBuilder
{
  public QueryBuilder(MdxQuery query, ICubeConnectionInfo connectionInfo) : base(query, connectionInfo)
  {
  }

  public override int AddToSetList(SetList setList, ISet set, int index)
  {
    var result = base.AddToSetList(setList, set, index);
    this.Query.TryRefreshDimensionalityIfUnbroken(Connection);

    return result;
  }
}
