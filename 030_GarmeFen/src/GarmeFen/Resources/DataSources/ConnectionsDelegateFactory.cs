/*
 * Turns a connection container into a ConnectionsDelegate. Each call of the delegate copies the
 * container's current Connections into a new list, so a caller gets the connections as they stand
 * at that moment rather than a live view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.DataSources
{
	[Serializable]
	public class ConnectionsDelegateFactory
	{
		private readonly IHasCubeConnections _cubeConnectionContainer;

		private IEnumerable<ICubeConnectionInfo> GetConnections()
		{
			return _cubeConnectionContainer.Connections.ToList();
		}

		private ConnectionsDelegateFactory(IHasCubeConnections cubeConnectionContainer)
		{
			_cubeConnectionContainer = cubeConnectionContainer;
		}

		public static ConnectionsDelegate GetDelegate(IHasCubeConnections cubeConnectionContainer)
		{
			return new ConnectionsDelegate(new ConnectionsDelegateFactory(cubeConnectionContainer).GetConnections);
		}
	}
}
