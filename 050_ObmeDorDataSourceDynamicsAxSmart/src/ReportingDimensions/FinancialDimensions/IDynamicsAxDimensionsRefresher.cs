/*
 * Refreshes the financial dimensions of one configured data source, synchronously.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions
{
	public interface IDynamicsAxDimensionsRefresher
	{
		void RefreshFinancialDimensions(IConfiguredDataSource dataSource);
	}
}
