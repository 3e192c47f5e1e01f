/*
 * Processes a model process work item asynchronously, with cancellation.
 */
using System.Threading;

namespace ObmeDor.UI.Processing;

public interface IModelProcessWorkItemProcessor
{
    Task Process(ModelProcessWorkItem item, CancellationToken cancellationToken);
}
