/*
 * Delegate type that returns measure group names for a set of query parts on a cube connection.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Filters
{
    public delegate IEnumerable<string> GetMeasureGroupNamesFromQueryParts(IEnumerable<IQueryPart> queryParts, ICubeConnectionInfo connection);
}
