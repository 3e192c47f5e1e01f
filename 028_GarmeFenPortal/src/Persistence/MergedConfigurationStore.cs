/*
 * Reads the database configuration from the web config store first and falls back to the
 * database-config store only when the first returns null. Writes always go to the database-config
 * store, so a value set there is hidden on reads while the web config supplies one.
 */
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Portal.Persistence
{
	public class MergedConfigurationStore : IDatabaseConfigurationStore
	{
		private readonly IDatabaseConfigurationStore _webConfig;
		private readonly IDatabaseConfigurationStore _databaseConfig;

		public MergedConfigurationStore(WebConfigDatabaseConfigurationStore webConfig, DatabaseConfigConfigurationStore databaseConfig)
		{
			this._webConfig = webConfig;
			this._databaseConfig = databaseConfig;
		}

		public IDatabaseConfiguration DatabaseConfiguration
		{
			get => this._webConfig.DatabaseConfiguration ?? this._databaseConfig.DatabaseConfiguration;
			[param: DisallowNull]
			set => this._databaseConfig.DatabaseConfiguration = value;
		}
	}
}
