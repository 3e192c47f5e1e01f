/*
 * Status message that counts one more attempt on a task; the timestamp argument is not used.
 */
using System;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
    public class NewAttemptMessage : IStatusMessage<ITask>
    {
        public void UpdateStatus(ITask task, DateTime timestamp)
        {
            task.NumberOfAttempts = task.NumberOfAttempts + 1;
        }
    }
}
