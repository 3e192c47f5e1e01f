using System;
using System.Threading;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
	/// <summary>
	/// A task's cancellation token for one user of it; disposing it releases that use.
	/// </summary>
	public sealed class CancellationTokenContext : IDisposable
	{
		private Action _release;

		public CancellationTokenContext(CancellationToken token, Action release)
		{
			Token = token;
			_release = release;
		}

		public CancellationToken Token { get; }

		public void Dispose()
		{
			Interlocked.Exchange(ref _release, null)?.Invoke();
		}
	}
}
