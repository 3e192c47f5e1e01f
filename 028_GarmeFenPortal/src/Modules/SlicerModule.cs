/*
 * Supplies Slicer registrations for both scope phases: view scopes get a ResourceViewInfo typed
 * for Slicer, and print scopes get SlicerHtmlPrinter as their HTML printer.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing;
using GarmeFen.Portal.Printing.Resources.Slicers;
using GarmeFen.Resources.Slicers;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

public class SlicerModule : Module, IViewModule, IPrintModule
{
    public void ConfigureForView(ContainerBuilder builder)
    {
        builder.RegisterType<ResourceViewInfo<Slicer>>().As<IResourceViewInfo>();
    }

    public void ConfigureForPrint(ContainerBuilder builder)
    {
        builder.RegisterHtmlPrinter<SlicerHtmlPrinter>();
    }
}
