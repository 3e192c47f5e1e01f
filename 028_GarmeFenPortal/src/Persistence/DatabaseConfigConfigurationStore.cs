/*
 * Keeps the database configuration under the "database.config" app-data key. Reads are cached in a
 * field after the first load, and each write clears that cache before saving. A store that returns
 * null leaves the cache empty, so every later read asks the store again.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using GarmeFen.Core.Persistence;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Persistence
{
	[Autofac.AttributeExtensions.SingleInstance]
	public class DatabaseConfigConfigurationStore
	{
		private IAppDataStore _appDataStore;
		internal const string Key = "database.config";

		public DatabaseConfigConfigurationStore(IAppDataStore appDataStore) => _appDataStore = appDataStore;

		public DatabaseConfiguration DatabaseConfiguration
		{
			get => AppDataDatabaseConfiguration;
			[param: DisallowNull]
			set
			{
				// The cache is cleared so the next read reloads from the app-data store instead of
				// returning the value held before this write.
				_appDataDatabaseConfiguration = null;
				_appDataStore.Set(Key, value);
			}
		}

		private DatabaseConfiguration AppDataDatabaseConfiguration => _appDataDatabaseConfiguration ?? (_appDataDatabaseConfiguration = _appDataStore.Get<DatabaseConfiguration>(Key));
		[CanBeNull] private DatabaseConfiguration _appDataDatabaseConfiguration;
	}
}
