/*
 * Keeps one shared cancellation source per task id in a thread-safe map, counting the callers that
 * hold its token. Each token request adds a usage, and the returned context's release callback
 * removes it. The last release removes the source from the map and disposes it.
 */
using System.Collections.Concurrent;
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
	[SingleInstance( As = new[] { typeof( ICancellationTokenManager ) } )]
	public class CancellationTokenManager : ICancellationTokenManager
	{
		public CancellationTokenContext GetOrCreateTaskToken( TaskId taskId )
		{
			var source = GetOrCreateSource( taskId );
			source.AddUsage();

			return new CancellationTokenContext( source.Source.Token, () => RemoveTaskToken( taskId ) );
		}

		public void CancelTask( TaskId taskId )
		{
			// Creating the source when it is absent means a cancel issued before any token request
			// is still seen by later token requests and by HasBeenCancelled.
			var source = GetOrCreateSource( taskId );
			source.Source.Cancel();
		}

		private CancellationTokenSourceContext GetOrCreateSource( TaskId taskId )
		{
			return _tokenSources.GetOrAdd( taskId, _ => new CancellationTokenSourceContext() );
		}

		public bool HasTaskToken( TaskId taskId )
		{
			return _tokenSources.ContainsKey( taskId );
		}

		public bool HasBeenCancelled( TaskId taskId )
		{
			return _tokenSources.TryGetValue( taskId, out var context ) && context.Source.IsCancellationRequested;
		}

		private void RemoveTaskToken( TaskId taskId )
		{
			if( _tokenSources.TryGetValue( taskId, out var context ) )
			{
				context.RemoveUsage();
				// Only the last release disposes the source. For example, two token requests give
				// a count of 2: the first release leaves 1, and the second drops it to 0, so the
				// source is removed and disposed.
				if( !context.HasUsages && _tokenSources.TryRemove( taskId, out context ) )
				{
					context.Source.Dispose();
				}
			}
		}

		readonly ConcurrentDictionary<TaskId, CancellationTokenSourceContext> _tokenSources = new();

		private class CancellationTokenSourceContext
		{
			public CancellationTokenSource Source { get; } = new();
			private int _usages;
			public void AddUsage() => Interlocked.Increment( ref _usages );
			public void RemoveUsage() => Interlocked.Decrement( ref _usages );
			public bool HasUsages => _usages > 0;
		}
	}
}
