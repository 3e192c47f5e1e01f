using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
	/// <summary>
	/// The host's work rate locks, held in this process (the portal runs as one process here; no file held a
	/// machine-wide version): at most the maximum set by <see cref="UpdateMaximumLocks"/> are out at once, handed out
	/// per requested item in the request's order. The publication recipient thread limit is taken with the maximum
	/// (nothing in this tree reads it back).
	/// </summary>
	[SingleInstance( As = new[] { typeof( IHostLevelWorkPumpLocks ) } )]
	public class HostLevelWorkPumpLocks : IHostLevelWorkPumpLocks
	{
		private readonly object _lock = new object();
		private readonly HashSet<LockId> _held = new HashSet<LockId>();
		private int _maxLocks = 1;

		public IReadOnlyList<LockId> AcquireAvailableLocks( WorkPumpRateLockRequest requestedLocks )
		{
			lock( _lock )
			{
				var acquired = new List<LockId>();
				foreach( var count in requestedLocks.Counts )
				{
					for( var i = 0; i < count.Value && _held.Count < _maxLocks; i++ )
					{
						var lockId = LockId.New( count.Key );
						_held.Add( lockId );
						acquired.Add( lockId );
					}
				}
				return acquired;
			}
		}

		public void Release( LockId id )
		{
			lock( _lock )
				_held.Remove( id );
		}

		public void UpdateMaximumLocks( int maxLocks, int? settingsMaxParallelPublicationRuleRecipients )
		{
			lock( _lock )
				_maxLocks = maxLocks;
		}
	}
}
