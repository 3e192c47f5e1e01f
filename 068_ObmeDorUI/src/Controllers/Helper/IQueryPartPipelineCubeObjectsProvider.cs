/*
 * Inspects a read-only collection of query parts and returns the legacy pipeline cube objects they
 * use.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IQueryPartPipelineCubeObjectsProvider
    {
        LegacyPipelineCubeObjects GetPipelineCubeObjectsUsedByResource(IReadOnlyCollection<IQueryPart> queryParts);
    }
}
