using System.Configuration;
using GarmeFen.Core.Persistence;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Persistence
{
	[Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IWebConfigDatabaseConfigurationStore) })]
	public class WebConfigDatabaseConfigurationStore : IWebConfigDatabaseConfigurationStore
	{
		public DatabaseConfiguration DatabaseConfiguration
		{
			get
			{
				var connectionStringSettings = ConfigurationManager.ConnectionStrings["GarmeFenDatabase"];
				// Yields null when no "GarmeFenDatabase" entry exists, letting the caller fall back
				// to stored app data.
				return connectionStringSettings.Safe(s => new DatabaseConfiguration(s.ConnectionString));
			}
		}
	}
}
