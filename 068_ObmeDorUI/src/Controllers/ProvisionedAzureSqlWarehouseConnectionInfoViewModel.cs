using Pelvazo.Attributes;
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Exposes only the external server address of the warehouse connection to the client.
	/// </summary>
	[UsedInTypeScript]
	public class ProvisionedAzureSqlWarehouseConnectionInfoViewModel
	{
		private readonly ProvisionedWarehouseConnectionInfo _connectionInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProvisionedAzureSqlWarehouseConnectionInfoViewModel" /> class.
		/// </summary>
		/// <param name="connectionInfo">The connection information.</param>
		public ProvisionedAzureSqlWarehouseConnectionInfoViewModel(ProvisionedWarehouseConnectionInfo connectionInfo)
		{
			_connectionInfo = connectionInfo;
		}

		/// <summary>
		/// Gets the Server.
		/// </summary>
		/// <value>The Server.</value>
		public string Server => _connectionInfo.ExternalServer;
	}
}
