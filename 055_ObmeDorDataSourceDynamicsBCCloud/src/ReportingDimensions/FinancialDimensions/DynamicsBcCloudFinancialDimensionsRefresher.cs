/*
 * Refreshes a data source's financial dimensions through the injected refresher, then tells the
 * client view that financial source dimensions have changed.
 */
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Web.Core.ClientMessaging;
using IClientEvent = Pelvazo.Web.Core.Api.IClientEvent;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsBcCloudFinancialDimensionsRefresher
    {
        private readonly IViewStateMessageSender messageSender;
        private readonly IDynamicsBcCloudDimensionsRefresher dimensionsRefresher;

        public DynamicsBcCloudFinancialDimensionsRefresher(IViewStateMessageSender messageSender, IDynamicsBcCloudDimensionsRefresher dimensionsRefresher)
        {
            this.messageSender = messageSender;
            this.dimensionsRefresher = dimensionsRefresher;
        }
        
        /// <summary>
        /// The change event is sent only after the refresh call returns, so if that call throws, no
        /// event goes out.
        /// </summary>
        public void RefreshFinancialDimensions(IConfiguredDataSource dataSource)
        {
            dimensionsRefresher.RefreshFinancialDimensions(dataSource);
            messageSender.SendEvent(new SourceDimensionsChangedEvent(SourceDimensionType.Financial));
        }
    }
}
