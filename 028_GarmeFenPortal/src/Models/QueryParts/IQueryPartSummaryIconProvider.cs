/*
 * Picks an icon class for a query part within a cube definition.
 */
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Models.QueryParts
{
	public interface IQueryPartSummaryIconProvider
	{
		string GetIconClass(ICubeDefinition cubeDefinition, IQueryPart queryPart);
	}
}
