/*
 * Database settings sent to the admin UI, holding the server connection, database name, whether to
 * create it, and elevated credentials.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Admin.Database
{
	[UsedInTypeScript]
	public class DatabaseConfig
	{
		public ServerConfig ServerConfig { get; set; }
		public string DatabaseName { get; set; }
		public bool ShouldCreateDatabase { get; set; }

		/// <summary>
		/// Always backed by an instance created with the object, so it is never null and cannot be
		/// replaced, only filled in.
		/// </summary>
		public ImpersonationConfig ElevatedCredentials => _elevatedCredentials;

		readonly ImpersonationConfig _elevatedCredentials = new();
	}
}
