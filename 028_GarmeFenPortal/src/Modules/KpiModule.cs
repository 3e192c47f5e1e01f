/*
 * Registers KPI services: view info for viewing, and for printing a generic printable printer, a
 * KPI HTML printer combined with title-prepending and error-handling printers, and a print image
 * renderer.
 */
namespace GarmeFen.Portal.Modules
{
    using GarmeFen.Portal.Models;
    using GarmeFen.Portal.Printing.Printers;
    using GarmeFen.Portal.Printing.Resources.Errors;
    using GarmeFen.Portal.Printing.Resources.Kpis;
    using GarmeFen.Portal.Printing.Resources.RichTexts;
    using Pelvazo.DependencyInjection;
    using Pelvazo.Web.Core.Resources;

    public class KpiModule : Pelvazo.DependencyInjection.Module, IViewModule, IPrintModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<KpiViewInfo>().As<IResourceViewInfo>();
        }

        public void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterPrinter<PrintableHtmlPrinter>();
            // The three printer types are combined through RegisterDecorated and exposed as a
            // single IHtmlPrinter, with one instance per lifetime scope.
            builder.RegisterDecorated<IHtmlPrinter>(
                    typeof(KpiHtmlPrinter),
                    typeof(TitlePrependingHtmlPrinter),
                    typeof(ErrorHandlingHtmlPrinter))
                .As<IHtmlPrinter>()
                .InstancePerLifetimeScope();
            builder.RegisterType<KpiPrintImageRenderer>().As<IKpiImageRenderer>();
        }
    }
}
