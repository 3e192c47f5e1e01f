/*
 * Reports through a read-only ModifierChanged flag whether a query modifier has changed.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
	public interface IQueryModifyingDependency
	{
		bool ModifierChanged { get; }
	}
}
