using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Maps one dataset's connection to one database's connection
    /// </summary>
    public interface ICubeMapping
    {
        /// <summary>
        /// The ICubeConnectionInfo that will be saved to the dataset.
        /// </summary>
        void Map(ICubeConnectionInfo newConnection);
    }
}
