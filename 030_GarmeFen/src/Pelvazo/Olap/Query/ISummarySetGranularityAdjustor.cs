/*
 * Returns a summary MDX set, changed in granularity when needed, given the set's dimensionality,
 * its axis and the opposite axis.
 */
using System.Collections.Generic;
using Macabre = Pelvazo.Mdx.MdxClass.IMdxObject;
using Pelvazo.Query.QueryParts;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Mdx;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap.Query
{
	public interface ISummarySetGranularityAdjustor
	{
		Macabre AdjustGranularityIfRequired(Macabre summarySet, IEnumerable<string> summarySetDimensionality, Axis axis, Axis oppositeAxis);
	}
}
