/*
 * Applies a new database configuration and then tells every registered observer, either on a
 * direct call or on a bus event. Both paths meet in Configure, which first writes the store and
 * then calls OnNext on each observer in enumeration order.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Persistence;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Persistence
{
	[Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IDatabaseConfigurer), typeof(IBusEventListener<IConfigureDatabaseEvent>) })]
	public class DatabaseConfigurer : IBusEventListener<IConfigureDatabaseEvent>, IDatabaseConfigurer
	{
		private IServerNameChecker _serverNameChecker;
		private IDatabaseConfigurationStore _databaseConfigurationStore;
		private IEnumerable<IDatabaseConfiguredObserver> _databaseConfiguredObservers;

		public DatabaseConfigurer
		(
			IServerNameChecker serverNameChecker,
			IDatabaseConfigurationStore databaseConfigurationStore,
			IEnumerable<IDatabaseConfiguredObserver> databaseConfiguredObservers
		)
		{
			_serverNameChecker = serverNameChecker;
			_databaseConfigurationStore = databaseConfigurationStore;
			_databaseConfiguredObservers = databaseConfiguredObservers;
		}

		public void Handle(IConfigureDatabaseEvent busEvent)
		{
			// Only events raised by a different machine are applied. Events whose source matches
			// this machine are dropped here.
			if (!_serverNameChecker.MatchesThisMachine(busEvent.SourceMachine))
			{
				Configure(busEvent.DatabaseConfiguration);
			}
		}

		public void Configure(DatabaseConfiguration databaseConfiguration)
		{
			// The store is written first, so observers that read it during OnNext see the new
			// value. Through DatabaseConfigurationStore this saves to app data, but a web config
			// connection string still takes priority on reads.
			_databaseConfigurationStore.DatabaseConfiguration = databaseConfiguration;

			_databaseConfiguredObservers.ForEach(l => l.OnNext());
		}
	}
}
