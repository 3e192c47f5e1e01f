/*
 * Keys import cube mappings by their original connection key, and separately compares mappings by
 * database and cube name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.ImportExport
{
	[Serializable]
	public class ImportCubeMappingCollection : KeyedCollection<LogicalConnectionKey, ImportCubeMapping>
	{
		protected override LogicalConnectionKey GetKeyForItem(ImportCubeMapping item)
		{
			// KeyedCollection rejects duplicate keys, so adding a second mapping with an equal
			// original key throws.
			return item.OriginalConnectionKey;
		}
	}

	public class ImportCubeMappingNameComparer : IEqualityComparer<ImportCubeMapping>
	{
		public bool Equals(ImportCubeMapping x, ImportCubeMapping y)
		{
			return
				x.OriginalConnectionKey.DatabaseName == y.OriginalConnectionKey.DatabaseName &&
				x.OriginalConnectionKey.CubeName == y.OriginalConnectionKey.CubeName;
		}

		public int GetHashCode(ImportCubeMapping obj)
		{
			// A constant hash puts every mapping in one bucket, so Equals alone decides matches.
			return 0;
		}
	}
}
