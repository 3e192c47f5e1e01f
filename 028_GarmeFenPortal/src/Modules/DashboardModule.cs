/*
 * Registers dashboard services in two separate setups, ConfigureForView for on-screen viewing and
 * ConfigureForPrint for printing. Each fills the builder it is given, and neither calls the other.
 */
namespace GarmeFen.Portal.Modules
{
    using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
    using GarmeFen.Portal.Helpers;
    using GarmeFen.Portal.Models;
    using GarmeFen.Portal.Printing;
    using GarmeFen.Portal.Printing.Printers;
    using GarmeFen.Portal.Printing.Resources.Dashboards;
    using Pelvazo.DependencyInjection;
    using Pelvazo.Web.Core.Resources;

    public class DashboardModule : IViewModule, IPrintModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<DashboardViewInfo>().As<IResourceViewInfo>();
            // The view setup binds the dashboard cell manager to NullCellManager.
            builder.RegisterType<NullCellManager>().As<IDashboardCellManager>();
            builder.RegisterType<DashboardStyleSheetProvider>().As<IStyleSheetProvider>();
        }

        public void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterType<DashboardCellPrintResourceStyleSheetProvider>().As<IPrintResourceStyleSheetProvider>();
            builder.RegisterPrinter<PrintableHtmlPrinter>();
            builder.RegisterHtmlPrinter<DashboardHtmlPrinter>();
            // For printing, cell content HTML comes from the print-scoped builder and the
            // dashboard DOM from the zoomed builder.
            builder.RegisterType<PrintScopedCellContentHtmlBuilder>().As<ICellContentHtmlBuilder>();
            builder.RegisterType<ZoomedDashboardDomBuilder>().As<IDashboardDomBuilder>();
        }
    }
}
