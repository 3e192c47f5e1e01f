/*
 * Declares a contract for getting client perspectives from a cube connection, plus two string
 * constants.
 */
using System.Collections.Generic;

using Pelvazo.Query.Connections;

namespace GarmeFen.Presentation.CubeConfiguration
{
	public interface ICubePerspectivesProvider
	{
		IEnumerable<ClientPerspective> Get(ICubeConnectionInfo connection);
	}

	public static class CubePerspectivesProvider
	{
		/// <summary>
		/// nameof makes each value equal its constant's name, so renaming a constant also changes
		/// its string.
		/// </summary>
		public const string CubeConfiguration = nameof(CubeConfiguration);
		public const string Modules = nameof(Modules);
	}
}
