/*
 * Builds summary nodes for one query part type, helped by an info provider and any external
 * template instances.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts
{
    /// <summary>
    /// The in modifier makes T contravariant, so a builder for IQueryPart can be used where a
    /// builder for a narrower part type is required.
    /// </summary>
    public interface IQueryPartSummaryBuilder<in T>
        where T : IQueryPart
    {
        /// <summary>
        /// With params, a call that passes no templates gets an empty array, not null.
        /// </summary>
        IEnumerable<ISummaryNode> Build(T item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances);
    }
}
