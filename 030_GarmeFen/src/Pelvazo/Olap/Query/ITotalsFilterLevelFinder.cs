/*
 * Finds the levels of one cube hierarchy that the given query parts use for filtering totals.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
	public interface ITotalsFilterLevelFinder
	{
		IReadOnlyCollection<IPelvazoLevel> FindLevels(ICubeDefinition cubeDef, string hierarchy, IEnumerable<IQueryPart> queryParts);
	}
}
