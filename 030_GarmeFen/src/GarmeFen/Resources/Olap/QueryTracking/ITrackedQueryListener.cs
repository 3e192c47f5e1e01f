/*
 * Receives a call with the tracker when a tracked query starts and another when it ends.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Olap.QueryTracking
{
    [RegisterAllImplementations]
    public interface ITrackedQueryListener
    {
        void OnQueryStart(IQueryTracker tracker);
        void OnQueryEnd(IQueryTracker tracker);
    }
}
