/*
 * Groups the root query parts of a set of resources by connection key and pairs each group with a
 * matching cube connection taken from those resources.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
namespace GarmeFen.Resources.ImportExport
{
	internal static class QueryPartConnectionUtility
	{
		/// <summary>
		/// An iterator: nothing runs until the caller enumerates the result.
		/// </summary>
		public static IEnumerable<ConnectionQueryPartGroup> GroupQueryPartsWithConnections(IEnumerable<Resource> resources)
		{
			// Materialized once because the sequence is enumerated twice below.
			resources = resources.ToList();
			IEnumerable<ConnectionQueryPart> rootQueryParts = resources.GetAllRootQueryPartsByConnection();
			IEnumerable<ICubeConnectionInfo> allConnections = resources.OfType<IHasCubeConnections>()
				.SelectMany((IHasCubeConnections r) => r.Connections)
				.DistinctBy((ICubeConnectionInfo ci) => ci.QueryComparisonString)
				.ToList();
			foreach (IGrouping<ConnectionKey, ConnectionQueryPart> connectionQueryPartGroup in rootQueryParts.GroupByConnection())
			{
				// Connections were deduplicated by QueryComparisonString, and the first one with
				// an equal Key() wins. Groups whose key matches no connection are dropped.
				ICubeConnectionInfo cubeConnectionInfo = allConnections.FirstOrDefault((ICubeConnectionInfo c) => connectionQueryPartGroup.Key.Equals(c.Key()));
				if (cubeConnectionInfo != null)
				{
					yield return new ConnectionQueryPartGroup(cubeConnectionInfo, connectionQueryPartGroup.QueryParts());
				}
			}
		}
	}
}
