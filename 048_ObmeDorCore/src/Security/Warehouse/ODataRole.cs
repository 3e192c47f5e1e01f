/*
 * Holds the fixed role name constant for OData.
 */
namespace ObmeDor.Core.Security.Warehouse
{
	public static class ODataRole
	{
		public const string Name = "PelvazoRole_OData";
	}
}
