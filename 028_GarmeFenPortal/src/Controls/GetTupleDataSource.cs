/*
 * The alias maps Tuple to the Pelvazo query part type, so the return type is not System.Tuple.
 */
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Tuple = Pelvazo.Query.QueryParts.Tuple;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate Tuple GetTupleDataSource(PlaceholderHelper helper, MdxQuery query);
}
