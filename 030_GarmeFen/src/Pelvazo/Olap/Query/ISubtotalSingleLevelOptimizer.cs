/*
 * Builds a subtotal summary MDX expression for one hierarchy by means of its All member.
 */
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
	public interface ISubtotalSingleLevelOptimizer
	{
		IMdxObject GetSummaryExpressionOptimizedWithAllMember(string hierarchy, TypedTemplateInstance typedTemplateInstance);
	}
}
