/*
 * Supplies Webpage registrations for both scope phases. View scopes get a ResourceViewInfo typed
 * for Webpage. Print scopes get PrintableHtmlPrinter through RegisterPrinter and
 * UnsupportedHtmlPrinter as the IHtmlPrinter.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

public class WebpageModule : IViewModule, IPrintModule
{
    public void ConfigureForView(ContainerBuilder builder)
    {
        builder.RegisterType<ResourceViewInfo<Webpage>>().As<IResourceViewInfo>();
    }

    public void ConfigureForPrint(ContainerBuilder builder)
    {
        builder.RegisterPrinter<PrintableHtmlPrinter>();
        builder.RegisterType<UnsupportedHtmlPrinter>().As<IHtmlPrinter>();
    }
}
