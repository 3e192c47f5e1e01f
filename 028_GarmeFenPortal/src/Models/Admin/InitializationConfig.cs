/*
 * Everything the admin UI submits to initialize an installation: external URL, database settings,
 * license details, authentication setup and usage-reporting choice.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Admin
{
	using Database;

	[UsedInTypeScript]
	public class InitializationConfig
	{
		public string ExternalUrl { get; set; }
		public DatabaseConfig Database { get; set; }
		public LicenseType LicenseType { get; set; }
		public Guid? LicenseKey { get; set; }
		public SecurityConfigurationViewModel Authentication { get; set; }
		public bool ReportProductUsage { get; set; }
	}
}
