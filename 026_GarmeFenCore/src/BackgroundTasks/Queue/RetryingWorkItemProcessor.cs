/*
 * Wraps another processor so that a failed item goes back on the queue for another try instead of
 * failing the call. The attempt count and success flag are stored on the item, so they travel with
 * it when it is re-enqueued.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
	public class RetryingWorkItemProcessor<T> : IWorkItemProcessor<T> where T : IAttemptTrackingWorkItem
	{
		private readonly IWorkItemProcessor<T> _innerProcessor;
		private readonly IWorkQueue _queue;
		private readonly IQueueSettings _queueSettings;

		public RetryingWorkItemProcessor( IWorkItemProcessor<T> innerProcessor, IWorkQueue queue, IQueueSettings queueSettings )
		{
			_innerProcessor = innerProcessor ?? throw new ArgumentNullException( nameof( innerProcessor ) );
			_queue = queue ?? throw new ArgumentNullException( nameof( queue ) );
			_queueSettings = queueSettings ?? throw new ArgumentNullException( nameof( queueSettings ) );
		}

		public async Task Process( T item, CancellationToken cancellationToken )
		{
			try
			{
				item.Attempts++;
				await _innerProcessor.Process( item, cancellationToken );
				item.ProcessedSuccessfully = true;
			}
			catch( Exception e ) when( e is INonRetryableException )
			{
				throw;
			}
			catch( Exception )
			{
				// Attempts was incremented before the call. With MaxRetries 2, the item is
				// re-enqueued after failed attempts 1 and 2, and the error is rethrown on attempt
				// 3 or once cancellation is requested.
				if( !cancellationToken.IsCancellationRequested && item.Attempts <= _queueSettings.MaxRetries )
				{
					_queue.Enqueue( new[] { (IWorkItem)item } );
				}
				else
				{
					throw;
				}
			}
		}
	}
}
