/*
 * Chooses the resource that tokens resolve against in a dashboard cell. The title cell uses the
 * dashboard itself, and every other cell defers to the default context.
 */
using GarmeFen.Resources.Dashboards;
using GarmeFen.Portal.Printing.Resources.RichTexts;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class DashboardCellResourceTokenContext : ITokenContext
    {
        private Dashboard _dashboard;
        private DashboardCell _cell;
        private ITokenContext _defaultContext;

        public DashboardCellResourceTokenContext(Dashboard dashboard, DashboardCell cell, ITokenContext defaultContext)
        {
            _dashboard = dashboard;
            _cell = cell;
            _defaultContext = defaultContext;
        }

        /// <summary>
        /// The choice compares instance ids, so it is made on each read.
        /// </summary>
        public GarmeFen.Core.Resources.Resource Context => _cell.InstanceId == Dashboard.TitleCellInstanceId
            ? _dashboard
            : _defaultContext.Context;
    }
}
