/*
 * Turns a sequence of resource ids into a single IViewState, so one view state covers every id
 * passed in.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Resources;
using Resource = GarmeFen.Core.Resources.Resource;

namespace GarmeFen.Portal.Controls
{
	public interface IMapResourcesViewStateFactory
	{
		IViewState Create(IEnumerable<Guid> resourceIds);
	}
}
