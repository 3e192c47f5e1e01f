/*
 * Connection settings for the SQL server in the admin UI, including the account to connect as and
 * whether the password field was changed.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Models.Admin.Database
{
	[UsedInTypeScript]
	public class ServerConfig
	{
		public string Server { get; set; }
		public ConnectAsAccount ConnectAs { get; set; }
		public string AppPoolServiceAccount { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public bool IsPasswordDirty { get; set; }
	}
}
