/*
 * Registers the view info for PDF blob resources and the printer used when they are printed.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Blobs;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// Plain class rather than a container module, so it acts only through its two configure
    /// methods.
    /// </summary>
    public class PdfBlobModule : IViewModule, IPrintModule
    {    
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ResourceViewInfo<PdfBlob>>().As<IResourceViewInfo>();
        }

        public void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterType<PdfBlobPrinter>().As<IPrinter>();
        }
    }
}
