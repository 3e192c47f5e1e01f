using Pelvazo.Attributes;
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Provides information on the connection settings
	/// </summary>
	[UsedInTypeScript]
	public class ProvisionedMsSqlWarehouseConnectionInfoViewModel
	{
		/// <summary>
		/// The connection info is kept whole, but only ExternalServer is serialized.
		/// </summary>
		private readonly ProvisionedWarehouseConnectionInfo _connectionInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProvisionedMsSqlWarehouseConnectionInfoViewModel"/> class.
		/// </summary>
		/// <param name="connectionInfo">The connection information.</param>
		public ProvisionedMsSqlWarehouseConnectionInfoViewModel(ProvisionedWarehouseConnectionInfo connectionInfo)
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
