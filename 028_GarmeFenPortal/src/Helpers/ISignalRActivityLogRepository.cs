/*
 * Repository that adds timed activity records one at a time.
 */
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.Helpers
{
    public interface ISignalRActivityLogRepository
    {
        void Add(TimedActivityRecord timedActivityRecord);
    }
}
