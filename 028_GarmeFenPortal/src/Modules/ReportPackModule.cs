/*
 * Registers the view info for report packs, and the printers and factory used to print them.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources.ReportPacks;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    public class ReportPackModule : IViewModule, IPrintModule
    {        
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ReportPackViewInfo>()
            .As<IResourceViewInfo>();
        }

        public void ConfigureForPrint(ContainerBuilder builder)
        {
            // The table of contents and section printers are registered under IPrinter of the type
            // each one prints, so they stay apart from the pack printer registered as plain
            // IPrinter.
            builder.RegisterType<TableOfContentsPrinter>().As<IPrinter<TableOfContentsInfo>>();
            builder
                .RegisterType<ReportPackItemWithHeaderFooterPrinter>()
                .As<IPrinter<IPrintableSection>>();
            builder.RegisterType<ReportPackPrinter>().As<IPrinter>();
            builder.RegisterType<RepeatByContextFactory>().As<IRepeatByContextFactory>();
        }
    }
}
