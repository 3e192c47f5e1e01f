namespace GarmeFen.Core.Security
{
	using System;
	using System.Threading;
	using Pelvazo.Threading;

	/// <summary>
	/// Makes the current async flow run as the system user until disposed. Scopes nest: a counter
	/// per flow keeps the flag on until the outermost scope ends, so always dispose in a using
	/// block.
	/// </summary>
	public class SystemUserContext: IDisposable
	{
		private static readonly AsyncLocal<int> _systemUserContextCount = new AsyncLocal<int>();
		private static readonly object SystemUserContextMutex = new object();

		private bool _isDisposed;

		public SystemUserContext()
		{
			using(PelvazoLock.Lock(SystemUserContextMutex))
			{
				// AsyncLocal values flow into child tasks but writes there do not come back, so
				// increment and decrement must happen in the same flow.
				_systemUserContextCount.Value++;
				User.CurrentUserIsSystem = _systemUserContextCount.Value > 0;
			}
		}

		~SystemUserContext()
		{
			// The finalizer skips the decrement: it runs on the finalizer thread, where the
			// AsyncLocal counter is not this flow's.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///   Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name = "disposeManagedResources"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposeManagedResources)
		{
			// Guards against double dispose, which would decrement the counter twice and end an
			// outer scope early.
			if(!_isDisposed)
			{
				if(disposeManagedResources)
				{
					// Get rid of managed resources
					try
					{
						using(PelvazoLock.Lock(SystemUserContextMutex))
						{
							_systemUserContextCount.Value--;
							User.CurrentUserIsSystem = _systemUserContextCount.Value > 0;
						}
					}
					catch(Exception)
					{
						// ignored for thread abort and any other odd conditions
					}
				}
				_isDisposed = true;
			}
		}
	}
}
