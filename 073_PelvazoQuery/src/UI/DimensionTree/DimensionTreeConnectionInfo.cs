using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// The summary of a cube connection that the dimension tree and the connection drop-downs
    /// pass to and from the client (as JSON). It names the connection by data source id, database
    /// name and cube id; the captions are only shown.
    /// </summary>
    [UsedInTypeScript]
    public class DimensionTreeConnectionInfo
    {
        /// <summary>
        /// Stands for "no connection", so callers always get an object whose fields can be read.
        /// </summary>
        public static readonly DimensionTreeConnectionInfo Empty = new DimensionTreeConnectionInfo();

        public Guid DataSourceId { get; set; }
        public string DataSourceCaption { get; set; }
        public string DatabaseName { get; set; }
        public string DatabaseCaption { get; set; }
        public string CubeId { get; set; }
        public string CubeCaption { get; set; }

        /// <summary>
        /// The view state the tree was opened from (the modeller's role screen sets it).
        /// </summary>
        public string ContextViewStateKey { get; set; }

        /// <summary>
        /// True when the connection is the one this summary was made from: same data source,
        /// database and cube id.
        /// </summary>
        public bool Matches(ICubeConnectionInfo connection)
        {
            return connection.ServerConnectionInfo.Id == DataSourceId
                   && connection.DatabaseName == DatabaseName
                   && connection.CubeId() == CubeId;
        }
    }
}
