using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
	/// <summary>
	/// Takes queued work off the work queue and starts it (028's DrainingWorkPump wraps it; MachineRestrictedWorkPump
	/// runs that every second on the servers that process background tasks).
	/// </summary>
	public interface IWorkPump
	{
		Task Run( CancellationToken cancellationToken );
	}
}
