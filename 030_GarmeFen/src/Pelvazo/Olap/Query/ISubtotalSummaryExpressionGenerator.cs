/*
 * Produces the MDX summary expression for a hierarchy's subtotal and checks conflicting attribute
 * chains on its axis; Macabre is an alias for IMdxObject.
 */
using Pelvazo.XpressionGrid;
using Macabre = Pelvazo.Mdx.MdxClass.IMdxObject;
using Pelvazo.Query.QueryParts;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Mdx;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap.Query
{
	public interface ISubtotalSummaryExpressionGenerator
	{
		Macabre GetSummaryExpression(string hierarchy, TypedTemplateInstance typedTemplateInstance, Macabre hierarchyExtractSet);
		bool IsAfterNadirForAnyConflictingChainsInAxis(string hierarchy);
	}
}
