/*
 * Settings store over Config rows keyed by ConfigKey, built on a base store that gets the database
 * configuration, an embedded fallback store and the database online status.
 */
using System;
using System.Linq.Expressions;
using Autofac.AttributeExtensions;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
	[SingleInstance( As = new []{ typeof( ISqlSystemSettingsStore ) } )]
	public class SqlSystemSettingsStore : SqlSettingsStore<Config>, ISqlSystemSettingsStore
	{
		public SqlSystemSettingsStore( IDatabaseConfigurationStore databaseConfigurationStore, ILogger logger,
										IEmbeddedSystemSettingsStore fallback,
										IAppDatabaseOnlineStatus appDatabaseOnlineStatus )
			: base( databaseConfigurationStore, logger, fallback, appDatabaseOnlineStatus )
		{ }

		protected override Expression<Func<Config, bool>> IsMatchingSetting( string key )
		{
			// This is an expression tree rather than a delegate, so the key comparison can be
			// translated into the query.
			return c => c.ConfigKey == key;
		}

		protected override Config CreateSetting( string key )
		{
			return new Config { ConfigKey = key };
		}
	}
}
