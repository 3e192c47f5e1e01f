/*
 * Options the admin UI submits for an upgrade: whether to back up, elevated credentials and usage
 * reporting.
 */
using Pelvazo.Attributes;
using ImpersonationConfig = GarmeFen.Portal.Models.Admin.Database.ImpersonationConfig;

namespace GarmeFen.Portal.Models.Admin
{
	[UsedInTypeScript]
	public class UpgradeConfiguration
	{
		public bool Backup { get; set; }
		public ImpersonationConfig ElevatedCredentials { get; set; }
		public bool ReportProductUsage { get; set; }
	}
}
