/*
 * Describes the outcome of remapping one import cube mapping: the resources the remap touched, the
 * query connection key the mapping had before, and the mapping itself.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Query;
namespace GarmeFen.Resources.ImportExport
{
	public class CubeMappingResult
	{
		public IReadOnlyList<IResourceReference> AffectedResources { get; private set; }

		/// <summary>
		/// Taken before the mapping is changed, so callers can compare the old connection with the
		/// new one.
		/// </summary>
		public ConnectionKey PreviousMappedConnectionKey { get; private set; }

		public ImportCubeMapping Mapping { get; private set; }

		public CubeMappingResult(IReadOnlyList<IResourceReference> affectedResources, ConnectionKey previousConnectionKey, ImportCubeMapping mapping)
		{
			AffectedResources = affectedResources;
			PreviousMappedConnectionKey = previousConnectionKey;
			Mapping = mapping;
		}
	}
}
