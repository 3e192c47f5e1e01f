/*
 * Declares a store of running processing tasks. Registering returns an IDisposable, and progress
 * is read back by task id.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Helper;

public interface IRunningProcessTasksStore{
    IDisposable RegisterProgressTask(ResourceProcessingTask progressTask);

    IEnumerable<ResourceProcessingTask> GetProgress(Guid taskId);
}
