/*
 * Declares two comparisons between new and old positioned items, one for jobs and one for job
 * messages, each answering whether it changed.
 */
using ObmeDor.UI.Models;

namespace ObmeDor.UI.Helper;

public interface IJobTreeNodeChangesDetector {
    bool JobHasChanged(IPositionedJobViewModel newJob, IPositionedJobViewModel oldJob);

    bool MessagesHasChanged(IPositionedJobMessageViewModel newMessage, IPositionedJobMessageViewModel oldMessage);
}
