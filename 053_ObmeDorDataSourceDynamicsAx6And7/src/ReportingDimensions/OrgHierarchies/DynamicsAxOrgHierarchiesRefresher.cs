/*
 * Reloads a data source's org hierarchies, then tells the client view that its org hierarchy
 * dimensions changed.
 */
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
	public class DynamicsAxOrgHierarchiesRefresher
	{
		public void RefreshOrgHierarchies(IDynamicsAxOrgHierarchiesRefresher dimensionsRefresher, IConfiguredDataSource dataSource, IViewStateMessageSender messageSender)
		{
			dimensionsRefresher.RefreshOrgHierarchies(dataSource);
			// Sent only after the refresh returns, so if the refresh throws, no event goes out.
			messageSender.SendEvent(new SourceDimensionsChangedEvent(SourceDimensionType.OrgHierarchy));
		}
	}
}
