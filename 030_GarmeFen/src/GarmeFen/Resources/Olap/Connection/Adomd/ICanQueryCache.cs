using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.Olap.Connection.Adomd
{
    /// <summary>
    /// Remembers, per connection, whether queries can be run.
    /// </summary>
    public interface ICanQueryCache
    {
        void InvalidateCache(ICubeConnectionInfo connection);
        /// <summary>
        /// Records the answer until InvalidateCache is called for that connection.
        /// </summary>
        void SetCanQuery(ICubeConnectionInfo connection, bool canQuery);

        /// <returns>Whether we can query, or null if we don't know</returns>
        bool? CanQuery(ICubeConnectionInfo connection);
    }
}
