/*
 * Pairs the cube server settings and the warehouse settings that a new data server setup sends.
 */
using Newtonsoft.Json;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models
{
	[UsedInTypeScript]
	public class NewDataServerConfig
	{
		public DataServerCubeConfig CubeServer { get; set; }
		public DataServerWarehouseConfig Warehouse { get; set; }
	}
}
