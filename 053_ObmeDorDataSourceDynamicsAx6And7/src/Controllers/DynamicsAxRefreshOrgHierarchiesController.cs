/*
 * Refreshes the organisation hierarchies of the configured data source and then tells the client
 * view that they changed.
 */
using System.Web.Mvc;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Controllers.Events;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Controllers;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Controllers
{
    [Lock(LockType.Action)]
    [ResourceController]
    public class DynamicsAxRefreshOrgHierarchiesController : Controller
    {
        private readonly IViewStateMessageSender _messageSender;
        private readonly IDynamicsAxOrgHierarchiesRefresher _orgHierarchiesRefresher;
        private readonly IConfiguredDataSource _dataSource;

        public DynamicsAxRefreshOrgHierarchiesController(
            IViewStateMessageSender messageSender,
            IDynamicsAxOrgHierarchiesRefresher orgHierarchiesRefresher,
            IConfiguredDataSource dataSource)
        {
            _messageSender = messageSender;
            _orgHierarchiesRefresher = orgHierarchiesRefresher;
            _dataSource = dataSource;
        }

        /// <summary>
        /// The event is sent only after RefreshOrgHierarchies returns. If the refresh throws, no
        /// event goes out, so clients are not told to reload data that did not change.
        /// </summary>
        public void RefreshOrgHierarchies()
        {
            _orgHierarchiesRefresher.RefreshOrgHierarchies(_dataSource);
            _messageSender.SendEvent(new DynamicsAxOrgHierarchiesChangedEvent());
        }
    }
}
