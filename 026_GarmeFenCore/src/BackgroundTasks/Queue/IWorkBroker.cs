using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.BackgroundTasks.Queue;

/// <summary>
/// Hands a dequeued work item to the processor registered for its type (the portal's broker runs each item in its
/// own lifetime scope).
/// </summary>
public interface IWorkBroker
{
    Task Process<T>(T workItem, CancellationToken cancellationToken) where T : IWorkItem;
}
