using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// A cell's themes over the dashboard's: the dashboard's default cell theme, then the colour scheme
    /// chosen for the cell, then the colours set on the cell itself (CellColorSchemeCommand,
    /// CellBackgroundColorCommand...); a later theme wins (ThemeStack). The background cell has no
    /// cell info and takes the default cell theme alone.
    /// </summary>
    public class DashboardCellThemeOverrides : IDashboardCellThemeOverrides
    {
        private readonly Dashboard _dashboard;

        public DashboardCellThemeOverrides(Dashboard dashboard)
        {
            _dashboard = dashboard;
        }

        public IEnumerable<ITheme> ForCell(Guid cellId)
        {
            yield return _dashboard.Appearance.DefaultCellTheme;

            var cellInfo = _dashboard.CellInformation[cellId];
            if (cellInfo == null)
            {
                yield break;
            }

            yield return cellInfo.ColorScheme;
            if (cellInfo.CellStyles?.ResourceForRead != null)
            {
                yield return cellInfo.CellStyles.ResourceForRead;
            }
        }
    }
}
