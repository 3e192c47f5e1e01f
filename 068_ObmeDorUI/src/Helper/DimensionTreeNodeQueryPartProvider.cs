/*
 * Supplies query parts for a dropped dimension tree node. The stored delegate turns the given cube
 * connection into a query part factory, and that factory turns the stored drop info into parts.
 */
using ObmeDor.UI.Controllers.Helper;
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;

namespace ObmeDor.UI.Helper
{
	internal class DimensionTreeNodeQueryPartProvider : IQueryPartsProvider
	{
		private readonly QueryPartDropInfo dropInfo;
		private readonly Func<ICubeConnectionInfo, IQueryPartFactory> createFactory;

		public DimensionTreeNodeQueryPartProvider(QueryPartDropInfo dropInfo, Func<ICubeConnectionInfo, IQueryPartFactory> createFactory)
		{
			this.dropInfo = dropInfo;
			this.createFactory = createFactory;
		}

		public IEnumerable<IQueryPart> GetQueryParts(ICubeConnectionInfo cubeConnectionInfo)
		{
			// A new factory is built on every call, so one provider instance can serve different
			// connections.
			IQueryPartFactory queryPartFactory = createFactory(cubeConnectionInfo);

			return queryPartFactory.GetQueryParts(dropInfo);
		}
	}
}
