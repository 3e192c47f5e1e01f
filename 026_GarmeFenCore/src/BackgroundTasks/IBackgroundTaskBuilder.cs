using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Pelvazo.Collections;

namespace GarmeFen.Core.BackgroundTasks;

/// <summary>
/// Rebuilds a task from its message log; none when the log holds no message that makes the task.
/// </summary>
public interface IBackgroundTaskBuilder
{
    Maybe<ITask> Build(TaskMessageRecords records);
}

/// <summary>
/// Replays the messages in time order through the status accumulator: the task message makes the task, the status
/// messages after it update it.
/// </summary>
[SingleInstance(As = new[] { typeof(IBackgroundTaskBuilder) })]
public class BackgroundTaskBuilder : IBackgroundTaskBuilder
{
    private readonly ITaskStatusAccumulator accumulator;

    public BackgroundTaskBuilder(ITaskStatusAccumulator accumulator)
    {
        this.accumulator = accumulator;
    }

    public Maybe<ITask> Build(TaskMessageRecords records)
    {
        var task = records.Records
            .OrderBy(r => r.Timestamp)
            .Aggregate((ITask)null, (current, record) => accumulator.HandleMessageRecord(records.TaskId, record, current));
        return Maybe.From(task);
    }
}
