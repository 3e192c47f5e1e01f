using System.Collections.Concurrent;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Olap.Connection.Adomd;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The can-query cache AllResourcesUpgrader puts in place while it upgrades resources (CanQueryCacheFactory.Override):
    /// the upgrade runs as the system user with no request, on many threads, so each cube connection is probed once for
    /// the whole upgrade and the answer is kept for its length, with no request or user entries.
    /// </summary>
    [SingleInstance]
    public class CanQueryCacheForUpgrade : ICanQueryCache
    {
        private readonly ConcurrentDictionary<string, bool> _canQuery = new();

        public void InvalidateCache(ICubeConnectionInfo connection) => _canQuery.TryRemove(connection.QueryComparisonString, out _);

        public void SetCanQuery(ICubeConnectionInfo connection, bool canQuery) => _canQuery[connection.QueryComparisonString] = canQuery;

        public bool? CanQuery(ICubeConnectionInfo connection) =>
            _canQuery.TryGetValue(connection.QueryComparisonString, out var canQuery) ? canQuery : null;
    }
}
