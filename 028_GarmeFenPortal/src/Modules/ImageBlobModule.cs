/*
 * Registers image blob services for viewing, printing and constrained views. The print and
 * constrained setups each bind IImagePrintSizeCalculator to a different calculator.
 */
namespace GarmeFen.Portal.Modules
{
    using GarmeFen.Portal.Models;
    using GarmeFen.Portal.Printing.Printers;
    using GarmeFen.Portal.Printing.Resources.Images;
    using Pelvazo.DependencyInjection;
    using Pelvazo.Web.Core.Resources;

    internal class ImageBlobModule : IViewModule, IPrintModule, IConstrainedViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ImageBlobViewInfo>().As<IResourceViewInfo>();
        }
        
        public void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterPrinter<PrintableHtmlPrinter>();
            builder.RegisterHtmlPrinter<ImageBlobHtmlPrinter>();
            // AsSelf lets the downscaling calculator also be resolved by its concrete type, not
            // only through IImagePrintSizeCalculator.
            builder.RegisterType<DownscalingImagePrintSizeCalculator>().AsSelf().As<IImagePrintSizeCalculator>();
        }

        public void ConfigureForConstrainedView(ContainerBuilder builder)
        {
            // Constrained views size images with the dashboard calculator.
            builder.RegisterType<DashboardImagePrintSizeCalculator>().As<IImagePrintSizeCalculator>();
        }
    }
}
