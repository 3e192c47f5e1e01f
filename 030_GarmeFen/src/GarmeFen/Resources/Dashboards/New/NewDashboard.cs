/*
 * A JSON-backed dashboard resource, stored per resource, that starts with empty DashboardData and
 * reports no cube connections.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Dashboards.New;

[Serializable]
[ResourceTypeInfo(typeof(DashboardTypeInfo))]
[ResourceGranularity(ResourceGranularity.PerResource)]
public class NewDashboard : JsonResource<DashboardData>, IHasCubeConnections
{
	public NewDashboard()
	{
		Data = new DashboardData();
	}

	public IEnumerable<ICubeConnectionInfo> AccessibleConnections => Connections;

	/// <summary>
	/// Always empty, so AccessibleConnections is empty too.
	/// </summary>
	public IEnumerable<ICubeConnectionInfo> Connections => [];
}
