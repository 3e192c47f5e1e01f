/*
 * Refreshes financial dimensions for a data source through the given refresher, then sends a
 * financial source-dimensions-changed event. If the refresh throws, the event is not sent.
 */
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions
{
	public class DynamicsAxFinancialDimensionsRefresher
	{
		public void RefreshFinancialDimensions( IDynamicsAxDimensionsRefresher dimensionsRefresher,
		                                       IConfiguredDataSource dataSource,
		                                       IViewStateMessageSender messageSender )
		{
			dimensionsRefresher.RefreshFinancialDimensions( dataSource );

			messageSender.SendEvent( new SourceDimensionsChangedEvent( SourceDimensionType.Financial ) );
		}
	}
}
