/*
 * Dependency-injection module that makes one dashboard cell's context available inside a child
 * scope. It registers a token context built from the dashboard, the cell and the current resource
 * token context, along with the cell's theme manager and the cell's image display setting.
 */
using System;
using Pelvazo.DependencyInjection;
using GarmeFen.Portal.Printing.Resources;
using GarmeFen.Portal.Printing.Resources.Dashboards;
using GarmeFen.Portal.Printing.Resources.RichTexts;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    internal class DashboardCellModule : Module
    {
        private readonly Dashboard _dashboard;
        private readonly DashboardCell _cell;
        private readonly IThemeManager _cellThemeManager;

        /// <summary>
        /// All three arguments are required and checked up front, so Load never registers a null.
        /// </summary>
        public DashboardCellModule(Dashboard dashboard, DashboardCell cell, IThemeManager cellThemeManager)
        {
            if (dashboard == null)
            {
                throw new ArgumentNullException("dashboard");
            }

            if (cell == null)
            {
                throw new ArgumentNullException("cell");
            }

            if (cellThemeManager == null)
            {
                throw new ArgumentNullException("cellThemeManager");
            }

            _dashboard = dashboard;
            _cell = cell;
            _cellThemeManager = cellThemeManager;
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c => new DashboardCellResourceTokenContext(_dashboard, _cell, c.Resolve<CurrentResourceTokenContext>()))
                .As<ITokenContext>();
            builder.RegisterInstance<IThemeManager>(_cellThemeManager).As<IThemeManager>();
            // Registered as a delegate, so ImageDisplay is read from the cell when it is resolved,
            // not when the module is loaded.
            builder.Register(c => _cell.ImageDisplay).As<ImageDisplay>();
        }
    }
}
