using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
	/// <summary>
	/// Runs one work item taken off the queue by the work pump: 028's AutofacWorkBroker resolves the item's
	/// <see cref="IWorkItemProcessor{T}"/> (T being the item's own type) in a scope its <see cref="IWorkItemModule{T}"/> configures.
	/// </summary>
	public interface IWorkBroker
	{
		Task Process<T>( T workItem, CancellationToken cancellationToken ) where T : IWorkItem;
	}
}
