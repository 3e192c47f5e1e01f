/*
 * Contract that asynchronously processes one work item and accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.BackgroundTasks.Queue;

public interface IWorkItemProcessor<in T> where T : IWorkItem
{
    Task Process(T item, CancellationToken cancellationToken);
}
