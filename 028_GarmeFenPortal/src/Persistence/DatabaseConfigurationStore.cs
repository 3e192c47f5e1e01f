/*
 * Combines two sources of database configuration. A connection string from web config wins
 * whenever it exists. Otherwise the value comes from app data. Writes go only to app data, so a
 * saved value stays hidden while the web config entry is present.
 */
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Persistence;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Persistence
{
	[Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IDatabaseConfigurationStore) })]
	public class DatabaseConfigurationStore : IDatabaseConfigurationStore
	{
		private IWebConfigDatabaseConfigurationStore _webConfig;
		private DatabaseConfigConfigurationStore _databaseConfig;

		public DatabaseConfigurationStore
		(
			IWebConfigDatabaseConfigurationStore webConfig,
			DatabaseConfigConfigurationStore databaseConfig
		)
		{
			_webConfig = webConfig;
			_databaseConfig = databaseConfig;
		}

		public DatabaseConfiguration DatabaseConfiguration
		{
			get => _webConfig.DatabaseConfiguration ?? _databaseConfig.DatabaseConfiguration;
			[param: DisallowNull]
			set
			{
				_databaseConfig.DatabaseConfiguration = value;
			}
		}
	}
}
