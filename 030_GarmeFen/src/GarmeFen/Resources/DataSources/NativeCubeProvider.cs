/*
 * Lists and looks up the cubes in one database of a server, turning each into a NativeCubeItem.
 * Both paths build a CubeConnectionInfo for that server and database: listing passes an empty cube
 * name, and lookup passes the requested one.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.DataSources
{
	public class NativeCubeProvider : ICubeProvider
	{
		private readonly IServerConnectionInfo _serverConnectionInfo;
		private readonly string _database;

		public NativeCubeProvider(IServerConnectionInfo serverConnectionInfo, string database)
		{
			_serverConnectionInfo = serverConnectionInfo;
			_database = database;
		}

		/// <summary>
		/// The property is expression-bodied, so each read creates a new data manager and queries
		/// the server again.
		/// </summary>
		public IEnumerable<ICubeItem> Cubes => 
			StaticAdomdDataManagerFactory.CreateAdomdDataManager(CreateConnection(null))
				.GetCubes()
				.Select(Select);

		public IEnumerable<ICubeItem> GetMatchingCubes(string cubeName)
		{
			// Always yields exactly one item, even when no definition comes back; the caption then
			// falls back to the cube name itself. As an iterator, it does this work only when the
			// result is enumerated.
			var cubeDef = CubeDefinitionFactory.GetCubeDef(CreateConnection(cubeName));
			yield return new NativeCubeItem(cubeName, cubeDef?.LocalizableCaption ?? new LocalizableCubeString(cubeName));
		}

		private NativeCubeItem Select(IPelvazoCube IPelvazoCube)
		{
			return new NativeCubeItem(IPelvazoCube.Name, new LocalizableCubeString(IPelvazoCube.Caption));
		}

		private ICubeConnectionInfo CreateConnection(string cubeName = null)
		{
			return new CubeConnectionInfo(_serverConnectionInfo, _database, cubeName ?? string.Empty);
		}

	}
}
