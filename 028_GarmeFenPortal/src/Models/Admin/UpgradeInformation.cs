/*
 * Upgrade details shown in the admin UI: the current server, database and versions, plus whether
 * to prompt for usage reporting and whether a backup is possible.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Admin
{
	[UsedInTypeScript]
	public class UpgradeInformation
	{
		public string Server { get; set; }
		public string DatabaseName { get; set; }
		public string DatabaseVersion { get; set; }
		public string UpgradeVersion { get; set; }
		public bool PromptForReportProductUsage { get; set; }
		public bool CanBackup { get; set; }
	}
}
