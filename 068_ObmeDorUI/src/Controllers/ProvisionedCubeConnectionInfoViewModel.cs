using Pelvazo.Attributes;
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Exposes only the cube server's external address to the client.
	/// </summary>
	[UsedInTypeScript]
	public class ProvisionedCubeConnectionInfoViewModel
	{
		private readonly ProvisionedCubeConnectionInfo _connectionInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProvisionedCubeConnectionInfoViewModel" /> class.
		/// </summary>
		/// <param name="connectionInfo">The connection information.</param>
		public ProvisionedCubeConnectionInfoViewModel(ProvisionedCubeConnectionInfo connectionInfo)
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
