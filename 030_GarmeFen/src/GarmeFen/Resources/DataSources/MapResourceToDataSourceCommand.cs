/*
 * Repoints every cube connection a resource uses to a given server, and can force one database or
 * cube onto all of them. Each old connection key and its new connection are handed to
 * DataSourceMapper.MapConnection.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Olap;
using Pelvazo.Query.Connections;
using Pelvazo.Text;

namespace GarmeFen.Resources.DataSources
{
	//
	// This class is responsible for mapping resources to data sources
	public class MapResourceToDataSourceCommand
	{
		private readonly IServerConnectionInfo _serverConnectionInfo;
		private readonly Resource _resource;
		private readonly string _database;
		private readonly string _cube;

		public MapResourceToDataSourceCommand(IServerConnectionInfo serverConnectionInfo, Resource resource, string database = null, string cube = null)
		{
			_serverConnectionInfo = serverConnectionInfo;
			_resource = resource;
			_database = database.NullIfEmpty();
			_cube = cube.NullIfEmpty();
		}

		public void Execute()
		{
			foreach (var connection in _resource.ToEnumerable().GetAllConnections())
			{
				// The constructor turned empty overrides into null, so only a non-empty database
				// or cube replaces the connection's own. For example, database "Sales" with a
				// connection to Old/Budget gives Sales/Budget on the new server.
				var To = new CubeConnectionInfo(_serverConnectionInfo, _database ?? connection.DatabaseName, _cube ?? connection.CubeName);
				DataSourceMapper.MapConnection(_resource, connection.Key(), To);
			}
		}
	}
}
