/*
 * Holds one process-wide IQueryTrackerProvider in a static field. Override replaces it for every
 * caller until UseDefault restores the built-in provider, which hands out
 * NullQueryTracker.Instance.
 */
using GarmeFen.Resources.Olap.Connection.Adomd;

namespace GarmeFen.Resources.Olap.QueryTracking;

public static class QueryTrackerProvider
{
    private static IQueryTrackerProvider _current = DefaultQueryTrackerProvider.Instance;

    /// <summary>
    /// The assignment is neither scoped nor locked, so the last write wins across all threads.
    /// </summary>
    public static void Override(IQueryTrackerProvider value)
    {
        _current = value;
    }

    public static void UseDefault()
    {
        _current = DefaultQueryTrackerProvider.Instance;
    }

    public static IQueryTracker GetQueryTracker()
    {
        return _current.GetQueryTracker();
    }


    private class DefaultQueryTrackerProvider : IQueryTrackerProvider
    {
        private DefaultQueryTrackerProvider() { }

        public static readonly DefaultQueryTrackerProvider Instance =
            new DefaultQueryTrackerProvider();

        public IQueryTracker GetQueryTracker()
        {
            return NullQueryTracker.Instance;
        }
    }
}
