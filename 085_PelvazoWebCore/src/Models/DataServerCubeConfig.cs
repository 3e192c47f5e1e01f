/*
 * Carries the cube server settings the client edits: the server addresses, the account to connect
 * as, the cube server type and the domain credentials, with a flag kept beside the password.
 */
using Newtonsoft.Json;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models
{
	[UsedInTypeScript]
	public class DataServerCubeConfig : IDataServerConfig
	{
		public string Server { get; set; }
		
		public string ExternalServer { get; set; }

		public ConnectAsAccount ConnectAs { get; set; }

		public CubeServerType CubeServerType{ get; set; }

		public string DomainUserName { get; set; }

		public string Password { get; set; }
		public bool IsPasswordDirty { get; set; }
	}
}
