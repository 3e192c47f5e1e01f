/*
 * Describes a new organization: its name, its data server settings, and flags for which of the two
 * server kinds it supports.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models
{
	[UsedInTypeScript]
	public class NewOrganizationConfig
	{
		public string Name { get; set; }
		public NewDataServerConfig DataServerConfig { get; set; }
		public bool CubeServerSupported { get; set; }
		public bool WarehouseSupported { get; set; }
	}
}
