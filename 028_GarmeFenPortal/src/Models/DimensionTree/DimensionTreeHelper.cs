/*
 * Turns a cube connection into the connection info the dimension tree uses, copying the data
 * source, database and cube identifiers and captions.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Presentation;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
	public static class DimensionTreeHelper
	{
	    public static DimensionTreeConnectionInfo DimensionTreeConnectionInfo(this ICubeConnectionInfo connection)
	    {
            // A null connection yields the shared Empty value instead of throwing.
            if (connection == null) return Pelvazo.Query.UI.DimensionTree.DimensionTreeConnectionInfo.Empty;
	        // Null database and cube captions become empty strings.
	        return new DimensionTreeConnectionInfo()
	        {
                DataSourceId = connection.ServerConnectionInfo.Id,
                DataSourceCaption = connection.ServerConnectionInfo.Caption.Value,
                DatabaseName = connection.DatabaseName,
                DatabaseCaption = connection.DatabaseCaption ?? string.Empty,
                CubeId = connection.CubeId(),
                CubeCaption = connection.CubeCaption?.Value ?? string.Empty
            };
	    }
	}
}
