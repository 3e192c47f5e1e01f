/*
 * Admin UI model for the credentials to impersonate when elevated rights are needed.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Admin.Database
{
	[UsedInTypeScript]
	public class ImpersonationConfig
	{
		public bool Impersonate { get; set; }
		public string DomainUserName { get; set; }
		public string Password { get; set; }
	}
}
