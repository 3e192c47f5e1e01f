/*
 * Supplies per-cell rendering data for dashboards: fixed sizing for a title cell and a color set
 * for any cell. CellColorsFactory.Create stacks the cell's theme overrides into one theme and gets
 * the cell's theme manager. It asks that manager for the background and foreground components only
 * when the stacked theme has a non-empty value for the key, and otherwise leaves an empty
 * ComponentValueInfo. Swatch colors are passed through from the theme manager unchanged.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Text;
using ComponentsCollection = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Sizing for a cell drawn without a title bar: HasTitle is false and HeaderHeight is 0, while
    /// border, padding and content padding come from the dashboard theme sizing. CellPadding reads
    /// GridLinePadding.
    /// </summary>
    public class TitleCellRenderInfo : ICellRenderInfo
    {
        private DashboardThemeSizing _dashboardThemeSizing;

        public TitleCellRenderInfo(DashboardThemeSizing dashboardThemeSizing)
        {
            _dashboardThemeSizing = dashboardThemeSizing;
        }

        public bool HasTitle
        {
            get { return false; }
        }

        public int HeaderHeight
        {
            get { return 0; }
        }

        public int CellBorderWidth
        {
            get { return _dashboardThemeSizing.CellBorderWidth; }
        }

        public int CellPadding
        {
            get { return _dashboardThemeSizing.GridLinePadding; }
        }

        public int ContentPadding
        {
            get { return _dashboardThemeSizing.ContentPadding; }
        }
    }

    public class CellColors
    {
        public ComponentValueInfo BackgroundColor { get; set; }
        public ComponentValueInfo ForegroundColor { get; set; }
        public IEnumerable<ComponentValueInfo> SwatchColors { get; set; }

        /// <summary>
        /// Builds a fresh instance on every access, with empty color values and a zero-length
        /// swatch array, so callers can enumerate SwatchColors without a null check.
        /// </summary>
        public static CellColors Empty
        {
            get
            {
                return new CellColors
                    {
                        BackgroundColor = new ComponentValueInfo(), 
                        ForegroundColor = new ComponentValueInfo(), 
                        SwatchColors = new ComponentValueInfo[0]
                    };
            }
        }
    }

    public class CellColorsFactory : ICellColorsFactory
    {
        private readonly IDashboardCellThemeManagerFactory _cellThemeManagerFactory;
        private readonly IDashboardCellThemeOverrides _dashboardCellThemeOverrides;

        public CellColorsFactory(IDashboardCellThemeManagerFactory cellThemeManagerFactory,
                                 IDashboardCellThemeOverrides dashboardCellThemeOverrides)
        {
            if (cellThemeManagerFactory == null)
            {
                throw new ArgumentNullException("cellThemeManagerFactory");
            }

            _cellThemeManagerFactory = cellThemeManagerFactory;
            _dashboardCellThemeOverrides = dashboardCellThemeOverrides;
        }

        public CellColors Create(Dashboard dashboard, Guid cellId)
        {
            var themeOverrides = _dashboardCellThemeOverrides.ForCell(cellId);
            ITheme cellExtendedTheme = new ThemeStack(themeOverrides);
            var cellThemeManager = _cellThemeManagerFactory.ForCell(cellId);

            return new CellColors
                {
                    BackgroundColor =
                        GetCellComponent(cellThemeManager, cellExtendedTheme, ComponentsCollection.Dashboards.Cell.BackgroundColor),
                    ForegroundColor =
                        GetCellComponent(cellThemeManager, cellExtendedTheme, ComponentsCollection.Base.ForegroundColor),
                    SwatchColors = cellThemeManager.SwatchColors
                };
        }

        /// <summary>
        /// Reads from the theme manager only when the override stack defines the key. A cell with
        /// no override for the key gets an empty value, not the manager's resolved one.
        /// </summary>
        private static ComponentValueInfo GetCellComponent(IThemeManager themeManager, ITheme theme, Enum key)
        {
            return theme[key].IsNotEmpty()
                       ? themeManager.GetComponent(key)
                       : new ComponentValueInfo();
        }
    }
}
