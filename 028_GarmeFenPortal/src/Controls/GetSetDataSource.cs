/*
 * The delegate is named GetSetListDataSource rather than after the file; it returns an MDX query's
 * SetList.
 */
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate SetList GetSetListDataSource(MdxQuery query);
}
