/*
 * Supplies the configured pagination timeout in milliseconds as the measurement timeout and is
 * registered as a single shared IMeasurementTimeoutProvider.
 */
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	[Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IMeasurementTimeoutProvider) })]
	public class MeasurementTimeoutProvider : IMeasurementTimeoutProvider
	{
		private readonly PaginationTimeoutMilliseconds _paginationTimeout;

		public MeasurementTimeoutProvider(PaginationTimeoutMilliseconds paginationTimeout)
		{
			_paginationTimeout = paginationTimeout;
		}

		public int Timeout => _paginationTimeout.Value;
	}
}
