using ObmeDor.Core.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Processing;

/// <summary>
/// A model process run in progress: its job tree, and the work item's log info (task id and attempt) as the
/// extra info that <see cref="Helper.IRunningProcessTasksStore"/> keys it by and the process log records.
/// </summary>
public abstract class ResourceProcessingTask(IJob job) : JobProgressTask<IJob, ModelProcessWorkItemLogInfo>(job);
