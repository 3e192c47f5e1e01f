using System;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Theme managers of a dashboard's cells: a cell is drawn with the dashboard's theme under the
    /// cell's overrides; the resource inside it with its own theme under the same overrides.
    /// </summary>
    public class DashboardCellThemeManagerFactory : IDashboardCellThemeManagerFactory
    {
        private readonly Dashboard _dashboard;
        private readonly IThemeManagerFactory _themeManagerFactory;
        private readonly IDashboardCellThemeOverrides _cellThemeOverrides;

        public DashboardCellThemeManagerFactory(Dashboard dashboard, IThemeManagerFactory themeManagerFactory)
        {
            _dashboard = dashboard;
            _themeManagerFactory = themeManagerFactory;
            _cellThemeOverrides = new DashboardCellThemeOverrides(dashboard);
        }

        public IThemeManager ForCell(Guid cellId)
        {
            return _themeManagerFactory.Create(_dashboard, _cellThemeOverrides.ForCell(cellId).ToArray());
        }

        public IThemeManager ForCellResource(Guid cellId)
        {
            var resource = _dashboard.CellInformation[cellId]?.Resource;
            return resource == null
                ? ForCell(cellId)
                : _themeManagerFactory.Create(resource, _cellThemeOverrides.ForCell(cellId).ToArray());
        }
    }
}
