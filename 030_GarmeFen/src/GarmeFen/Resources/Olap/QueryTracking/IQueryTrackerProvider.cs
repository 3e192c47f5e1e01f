/*
 * Supplies an IQueryTracker through a parameterless method.
 */
namespace GarmeFen.Resources.Olap.QueryTracking
{
    public interface IQueryTrackerProvider
    {
        IQueryTracker GetQueryTracker();
    }
}
