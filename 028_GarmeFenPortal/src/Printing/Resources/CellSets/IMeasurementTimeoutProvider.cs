/*
 * Exposes the timeout used for cell set measurement as a plain int.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IMeasurementTimeoutProvider
	{
		int Timeout { get; }
	}
}
