using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using Serilog;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
	/// <summary>
	/// The work pump (no file held it; written from its wrappers in 028 and the queue, limiter and delay it names):
	/// while items wait on the <see cref="IWorkQueue"/>, it asks the <see cref="IWorkPumpRateLimiter"/> for a lock per
	/// waiting item, dequeues one item of the lock's type per lock, and starts it through the <see cref="IWorkBroker"/>
	/// under the task's cancellation token; when the item ends it leaves the queue and its lock is released. Between
	/// iterations it awaits the <see cref="IWorkPumpDelay"/>; a run returns once nothing waits (the repeated task
	/// around it calls it again), so draining mode stops new work at the next run.
	/// </summary>
	[SingleInstance( As = new[] { typeof( IWorkPump ) } )]
	public class QueuedWorkPump : IWorkPump
	{
		private static readonly System.Reflection.MethodInfo ProcessMethod = typeof( IWorkBroker ).GetMethod( nameof( IWorkBroker.Process ) );

		private readonly IWorkQueue _queue;
		private readonly IWorkPumpRateLimiter _rateLimiter;
		private readonly IWorkBroker _broker;
		private readonly ICancellationTokenManager _tokens;
		private readonly IWorkPumpDelay _delay;
		private readonly ILogger _log;

		public QueuedWorkPump( IWorkQueue queue, IWorkPumpRateLimiter rateLimiter, IWorkBroker broker, ICancellationTokenManager tokens, IWorkPumpDelay delay, ILogger log )
		{
			_queue = queue;
			_rateLimiter = rateLimiter;
			_broker = broker;
			_tokens = tokens;
			_delay = delay;
			_log = log.ForContext<QueuedWorkPump>();
		}

		public async Task Run( CancellationToken cancellationToken )
		{
			while( !cancellationToken.IsCancellationRequested )
			{
				var waiting = _queue.CountItems();
				if( !waiting.Counts.Values.Any( count => count > 0 ) )
					return;

				foreach( var lockId in _rateLimiter.AcquireLocks( waiting ) )
				{
					var record = _queue.DequeueItems( 1, lockId.WorkItemType ).FirstOrDefault();
					if( record == null )
					{
						_rateLimiter.Release( lockId );
						continue;
					}
					_ = ProcessRecord( record, lockId, cancellationToken );
				}

				await _delay.Pause();
			}
		}

		private async Task ProcessRecord( QueueRecord record, LockId lockId, CancellationToken pumpToken )
		{
			try
			{
				using( var taskToken = _tokens.GetOrCreateTaskToken( record.TaskId ) )
				using( var linked = CancellationTokenSource.CreateLinkedTokenSource( taskToken.Token, pumpToken ) )
				{
					await Task.Yield();
					var process = ProcessMethod.MakeGenericMethod( record.WorkItem.GetType() );
					await (Task)process.Invoke( _broker, new object[] { record.WorkItem, linked.Token } );
				}
			}
			catch( Exception e )
			{
				var error = e is System.Reflection.TargetInvocationException { InnerException: { } inner } ? inner : e;
				_log.Error( error, "Work item {WorkItemId} of task {TaskId} failed", record.Id, record.TaskId );
			}
			finally
			{
				_queue.RemoveItem( record.Id );
				_rateLimiter.Release( lockId );
			}
		}
	}
}
