/*
 * Pairs one cube connection with the query parts that run against it; the constructor stores both
 * references as passed, so a lazy query-part sequence is evaluated only when QueryParts is
 * enumerated.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;
namespace GarmeFen.Resources.ImportExport
{
	public class ConnectionQueryPartGroup
	{
		public ICubeConnectionInfo Connection { get; private set; }

		public IEnumerable<IQueryPart> QueryParts { get; private set; }

		public ConnectionQueryPartGroup(ICubeConnectionInfo connection, IEnumerable<IQueryPart> queryParts)
		{
			Connection = connection;
			QueryParts = queryParts;
		}
	}
}
