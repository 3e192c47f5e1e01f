using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CubeConfiguration;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Connections
{
	/// <summary>
	/// The cubes of one catalog as the portal lists them: the native cubes of the server's database followed by the
	/// organization's configured cubes on that database (CubeProviderFactory's provider when native cubes only is off).
	/// </summary>
	public class VirtualCubeProvider : ICubeProvider
	{
		private readonly string _catalogName;
		private readonly ICubeProvider _nativeCubeProvider;
		private readonly IConfiguredCubeProvider _configuredCubeProvider;

		public VirtualCubeProvider(string catalogName, ICubeProvider nativeCubeProvider, IConfiguredCubeProvider configuredCubeProvider)
		{
			_catalogName = catalogName;
			_nativeCubeProvider = nativeCubeProvider;
			_configuredCubeProvider = configuredCubeProvider;
		}

		public IEnumerable<ICubeItem> Cubes => _nativeCubeProvider.Cubes.Concat(ConfiguredCubes());

		/// <summary>
		/// The native cube of that name and every configuration built on it.
		/// </summary>
		public IEnumerable<ICubeItem> GetMatchingCubes(string cubeName) =>
			_nativeCubeProvider.GetMatchingCubes(cubeName)
				.Concat(ConfiguredCubes().Where(c => c.NativeCubeName == cubeName));

		private IEnumerable<ConfiguredCubeItem> ConfiguredCubes() =>
			_configuredCubeProvider.GetConfiguredCubesForDatabase(_catalogName)
				.Select(r => new ConfiguredCubeItem(r.ResourceForRead));
	}
}
