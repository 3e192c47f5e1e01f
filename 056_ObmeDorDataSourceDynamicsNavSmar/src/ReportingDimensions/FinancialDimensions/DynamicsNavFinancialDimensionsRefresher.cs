/*
 * Refreshes a data source's financial dimensions and then raises a financial source-dimensions
 * changed event through the view-state message sender.
 */
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsNavFinancialDimensionsRefresher
    {
        private readonly IViewStateMessageSender messageSender;
        private readonly IDynamicsNavDimensionsRefresher dimensionsRefresher;

        public DynamicsNavFinancialDimensionsRefresher(IViewStateMessageSender messageSender,
            IDynamicsNavDimensionsRefresher dimensionsRefresher)
        {
            this.messageSender = messageSender;
            this.dimensionsRefresher = dimensionsRefresher;
        }

        public void RefreshFinancialDimensions(IConfiguredDataSource dataSource)
        {
            dimensionsRefresher.RefreshFinancialDimensions(dataSource);

            // The event goes out only after the refresh call returns, so an exception from the
            // refresh means no event is sent.
            messageSender.SendEvent(new SourceDimensionsChangedEvent(SourceDimensionType.Financial));
        }
    }
}
