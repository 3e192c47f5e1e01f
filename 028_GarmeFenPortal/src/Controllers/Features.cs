/*
 * Feature choices All, WarehouseCube and Warehouse. The attribute only silences a naming warning.
 */
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Portal.Controllers
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public enum Features
	{
		All,
		WarehouseCube,
		Warehouse
	}
}
