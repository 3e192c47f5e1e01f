using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
	/// <summary>
	/// The host-level work rate limiter (named by <see cref="HostLockSettings"/> and <see cref="LockId"/>; no file held it):
	/// when the settings restrict by host, locks come from the <see cref="IHostLevelWorkPumpLocks"/>, whose maximum is
	/// updated whenever the settings changed since they were last read; otherwise every waiting item gets a lock. Override
	/// requests get override locks (<see cref="LockId.ForOverride"/>), which skip the limit and are not handed back to it.
	/// </summary>
	[SingleInstance( As = new[] { typeof( IWorkPumpRateLimiter ) } )]
	public class HostLockedPump : IWorkPumpRateLimiter
	{
		private readonly IHostLevelWorkPumpLocks _locks;
		private readonly IWorkPumpSettingsProvider _settings;
		private readonly ILogger _log;
		private DateTime? _settingsRead;

		public HostLockedPump( IHostLevelWorkPumpLocks locks, IWorkPumpSettingsProvider settings, ILogger log )
		{
			_locks = locks;
			_settings = settings;
			_log = log;
		}

		public IReadOnlyList<LockId> AcquireLocks( WorkPumpRateLockRequest requestedLocks )
		{
			IReadOnlyList<LockId> acquired;
			if( _settings.ShouldRestrictByHost() )
			{
				UpdateLimits();
				acquired = _locks.AcquireAvailableLocks( requestedLocks );
			}
			else
			{
				acquired = OneEach( requestedLocks, LockId.New );
			}
			foreach( var lockId in acquired )
				WorkPumpLoggingHelper.LogAcquired<HostLockedPump>( _log, lockId );
			return acquired;
		}

		public IReadOnlyList<LockId> AcquireLocksForOverride( WorkPumpRateLockRequest requestedLocks ) => OneEach( requestedLocks, LockId.ForOverride );

		public void Release( LockId id )
		{
			if( id.Value == Guid.Empty )
				return;
			_locks.Release( id );
			WorkPumpLoggingHelper.LogReleased<HostLockedPump>( id, _log );
		}

		private void UpdateLimits()
		{
			if( _settingsRead.HasValue && !_settings.HasSettingsChangedSince( _settingsRead.Value ) )
				return;
			var (settings, read) = _settings.GetHostLockSettings();
			_locks.UpdateMaximumLocks( settings.MaxParallelProcesses, settings.MaxParallelPublicationRuleRecipientThreads );
			_settingsRead = read;
		}

		private static IReadOnlyList<LockId> OneEach( WorkPumpRateLockRequest request, Func<WorkItemType, LockId> create )
			=> request.Counts.SelectMany( count => Enumerable.Range( 0, count.Value ).Select( _ => create( count.Key ) ) ).ToList();
	}
}
