/*
 * Obtains the FormulaMember for an MDX query.
 */
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate FormulaMember GetFormulaComponentDataSource(MdxQuery query);
}
