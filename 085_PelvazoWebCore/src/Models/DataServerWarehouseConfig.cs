/*
 * Holds the warehouse server settings sent to and from the client. It has the same connection
 * fields as the cube config and adds the warehouse server type, the Azure SQL database type and
 * the elastic pool name.
 */
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings;

namespace Pelvazo.Web.Core.Models
{
	[UsedInTypeScript]
	public class DataServerWarehouseConfig : IDataServerConfig
	{
		public string Server { get; set; }
		
		public string ExternalServer { get; set; }
		
		public ConnectAsAccount ConnectAs { get; set; }

		public WarehouseServerType WarehouseServerType { get; set; }

		public string DomainUserName { get; set; }

		public string Password { get; set; }
		public bool IsPasswordDirty { get; set; }
		public AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get; set; }
		public string ElasticPoolName { get; set; }
	}
}
