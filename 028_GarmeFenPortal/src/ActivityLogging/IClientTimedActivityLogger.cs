/*
 * Records a TimedActivityRecord together with a duration that is passed in separately as a double.
 */
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.ActivityLogging;

public interface IClientTimedActivityLogger
{
    void Log(TimedActivityRecord timedActivityRecord, double duration);
}
