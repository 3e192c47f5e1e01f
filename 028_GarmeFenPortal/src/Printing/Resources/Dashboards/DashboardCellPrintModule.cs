/*
 * A dependency module that registers the print version of the dashboard cell fragment factory as
 * IDashboardCellHtmlFragmentFactory.
 */
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    internal class DashboardCellPrintModule : Pelvazo.DependencyInjection.Module
    {
        protected override void Load(Pelvazo.DependencyInjection.ContainerBuilder builder)
        {
            base.Load(builder);
            // A scope that loads this module resolves the print factory for this interface.
            builder.RegisterType<DashboardCellPrintHtmlFragmentFactory>().As<IDashboardCellHtmlFragmentFactory>();
        }
    }
}
