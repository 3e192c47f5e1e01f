/*
 * Process-wide holders for the persistence manager, the database configuration store and the
 * database online status, each falling back to a do-nothing implementation while unset or after
 * being set to null.
 */
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Core.Persistence
{
	public static class PersistenceSettings
	{
		private static IPersistenceManager _manager;

		[SuppressMessage ("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Since this is a settings class, it should never fail but we don't want and inconclusive instance to ever linger.")]
		public static IPersistenceManager Manager 
		{ 
			get
			{
				// When unset, this returns the shared NullPersistenceManager.Instance, so callers
				// never get null.
				return _manager ?? NullPersistenceManager.Instance;
			}

			[param:AllowNull]
			set 
			{
				_manager = value;
			}
		}

		private static IDatabaseConfigurationStore _databaseConfigurationStore;

		private class NullDatabaseConfigurationStore : IDatabaseConfigurationStore
		{
			public DatabaseConfiguration DatabaseConfiguration { get; set; }
		}

		public static IDatabaseConfigurationStore DatabaseConfigurationStore
		{
			get
			{
				// A new fallback is built on every read, so a DatabaseConfiguration assigned to it
				// is not kept for the next read.
				return _databaseConfigurationStore ?? new NullDatabaseConfigurationStore();
			}

			[param:AllowNull]
			set
			{
				_databaseConfigurationStore = value;
			}
		}

		private static IAppDatabaseOnlineStatus? _appDatabaseOnlineStatus;

		private class NullAppDatabaseOnlineStatus : IAppDatabaseOnlineStatus
		{
			/// <summary>
			/// Without a configured status, the database is always reported offline.
			/// </summary>
			public bool IsOnline => false;
		}

		public static IAppDatabaseOnlineStatus AppDatabaseOnlineStatus {
			get
			{
				return _appDatabaseOnlineStatus ?? new NullAppDatabaseOnlineStatus ();
			}

			[param:AllowNull]
			set
			{
				_appDatabaseOnlineStatus = value;
			}
		}
	}
}
