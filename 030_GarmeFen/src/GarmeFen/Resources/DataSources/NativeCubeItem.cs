/*
 * Represents a cube by its server-side name, with an optional caption, and builds or matches cube
 * connections by that name. Identity rests on the name alone: equality, hash code, CubeId and
 * ToString all use it, and Caption plays no part.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using Pelvazo.Olap;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.DataSources
{
	[Serializable]
	public class NativeCubeItem : ICubeItem
	{
		public string NativeCubeName { get; [ForXmlSerializationOnly] set; }

		public string CubeId => NativeCubeName;

		public LocalizableCubeString Caption { get; [ForXmlSerializationOnly] set; }

		[ForXmlSerializationOnly]
		public NativeCubeItem()
		{
		}

		public NativeCubeItem([NotNull] string cubeName, [CanBeNull] LocalizableCubeString caption)
		{
			// Null names are rejected here because equality and hashing both read the name.
			NativeCubeName = cubeName ?? throw new ArgumentNullException(nameof(cubeName));
			Caption = caption;
		}

		public ICubeConnectionInfo CreateCubeConnection(IServerConnectionInfo serverConnectionInfo, string databaseName)
		{
			return new CubeConnectionInfo(serverConnectionInfo, databaseName, NativeCubeName);
		}

		public bool MatchesConnectionCube(ICubeConnectionInfo connection)
		{
			// Plain string == is ordinal and case-sensitive, so "Sales" does not match "sales".
			return connection.CubeName == NativeCubeName;
		}

		public override bool Equals(object obj)
		{
			return obj.IfIs<NativeCubeItem>(nc => NativeCubeName == nc.NativeCubeName);
		}

		public override int GetHashCode()
		{
			return NativeCubeName.GetHashCode();
		}

		public override string ToString()
		{
			return NativeCubeName;
		}
	}
}
