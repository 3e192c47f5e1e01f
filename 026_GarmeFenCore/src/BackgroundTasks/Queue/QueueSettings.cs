using Autofac.AttributeExtensions;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
    /// <summary>
    /// The work queue's retry limit, as the retrying processors (026 RetryingWorkItemProcessor,
    /// 030's publication auditing) read it. No setting holds it: a failed item is requeued up to
    /// three times (four runs in all, the example IQueueSettings' callers give).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IQueueSettings) })]
    public class QueueSettings : IQueueSettings
    {
        public int MaxRetries => 3;
    }
}
