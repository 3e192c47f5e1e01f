/*
 * Carries a database configuration and the machine name it came from, so bus listeners can apply
 * settings that were raised elsewhere.
 */
using GarmeFen.Core.Persistence;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Persistence
{
	internal class ConfigureDatabaseEvent : IConfigureDatabaseEvent
	{
		public ConfigureDatabaseEvent(DatabaseConfiguration databaseConfiguration, string sourceMachine)
		{
			DatabaseConfiguration = databaseConfiguration;
			SourceMachine = sourceMachine;
		}

		public DatabaseConfiguration DatabaseConfiguration { get; }
		public string SourceMachine { get; }
	}
}
