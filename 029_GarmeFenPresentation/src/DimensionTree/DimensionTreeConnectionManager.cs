using System.Collections.Concurrent;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Presentation.DimensionTree
{
    /// <summary>
    /// The cube connections the dimension trees show, held for the life of the application under
    /// an integer hash code. The hash code is written into the tree's node ids (their view field), so
    /// a later request for a node's children finds its connection again.
    /// </summary>
    public class DimensionTreeConnectionManager : IDimensionTreeConnectionManager
    {
        /// <summary>
        /// The one shared manager; the container registers this instance without owning it.
        /// </summary>
        public static DimensionTreeConnectionManager Instance { get; } = new DimensionTreeConnectionManager();

        private readonly ConcurrentDictionary<int, ICubeConnectionInfo> _connections = new ConcurrentDictionary<int, ICubeConnectionInfo>();

        /// <summary>
        /// The hash code of the connection, which is kept by the shared manager so that
        /// <see cref="CubeConnection"/> finds it from the code. Connections to the same view (same
        /// view comparison string) share one code; the code is never negative, so it can't be the
        /// root node's -1.
        /// </summary>
        public static int GetConnectionHashCode(ICubeConnectionInfo connection)
        {
            var hashCode = (connection.ViewComparisonString?.GetHashCode() ?? connection.GetHashCode()) & int.MaxValue;
            Instance._connections[hashCode] = connection;
            return hashCode;
        }

        /// <summary>
        /// The connection kept under the hash code, or null when none is (unknown or removed).
        /// </summary>
        public ICubeConnectionInfo CubeConnection(int hashCode)
        {
            return _connections.TryGetValue(hashCode, out var connection) ? connection : null;
        }

        /// <summary>
        /// Forgets the connection kept under the hash code (e.g. after it failed), so the tree asks
        /// for it again.
        /// </summary>
        public void RemoveConnection(int hashCode)
        {
            _connections.TryRemove(hashCode, out _);
        }

        /// <summary>
        /// The owner no longer shows the connection: it is released. No owner registers a usage of its
        /// own (the connection is kept when its hash code is taken), so releasing forgets it.
        /// </summary>
        public void DeregisterConnectionUsage(string ownerKey, int hashCode)
        {
            RemoveConnection(hashCode);
        }
    }
}
