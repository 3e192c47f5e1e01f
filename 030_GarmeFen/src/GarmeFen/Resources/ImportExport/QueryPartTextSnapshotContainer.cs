using System.Linq;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.ImportExport
{
	/// <summary>
	/// Snapshots the text of exported query parts (PreparedExportResourceSet): each root query part of a group takes its
	/// name from its connection's cube (UpdateName, as GetCaption does), so the exported parts carry the cube's current
	/// captions.
	/// </summary>
	public static class QueryPartTextSnapshotContainer
	{
		public static void SnapshotText(ConnectionQueryPartGroup group)
		{
			var cubeDefinition = CubeDefinitionFactory.GetCubeDef(group.Connection);
			var queryParts = group.QueryParts.ToList();
			foreach (var queryPart in queryParts)
			{
				queryPart.UpdateName(cubeDefinition, queryParts);
			}
		}
	}
}
