/*
 * Gives resources handled by NullResourceViewInfo and NullResourceHtmlPrinter a view setup and a
 * print setup; the print setup also registers the generic printable HTML printer.
 */
namespace GarmeFen.Portal.Modules
{
    using GarmeFen.Portal.Printing.Printers;
    using Pelvazo.DependencyInjection;
    using Pelvazo.Web.Core.Resources;

    public class NullResourceModule : IViewModule, IPrintModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<NullResourceViewInfo>().As<IResourceViewInfo>();
        }

        public void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterPrinter<PrintableHtmlPrinter>();
            builder.RegisterHtmlPrinter<NullResourceHtmlPrinter>();
        }
    }
}
