/*
 * Yields the query parts for a given cube connection info as an enumerable sequence.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IQueryPartsProvider
    {
        IEnumerable<IQueryPart> GetQueryParts(ICubeConnectionInfo cubeConnectionInfo);
    }
}
