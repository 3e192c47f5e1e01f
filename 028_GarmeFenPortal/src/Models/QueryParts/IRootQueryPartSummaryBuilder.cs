/*
 * Builds summary nodes for a root query part from its cube definition, the full list of query
 * parts and the resource properties.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models.QueryParts
{
	public interface IRootQueryPartSummaryBuilder
	{
		IEnumerable<ISummaryNode> Build(IQueryPart queryPart, ICubeDefinition cubeDefinition, IEnumerable<IQueryPart> queryParts, ResourceProperties resourceProperties);
	}
}
