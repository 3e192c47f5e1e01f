/*
 * Registers the print engine's types with the container. These are open generic printers and file
 * printers, the resource print scope, the error printer and the default print model builder.
 */
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources.Errors;
using GarmeFen.Portal.Printing.Phantom;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Printing
{
    public class PrintEngineModule : Pelvazo.DependencyInjection.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterGeneric(typeof(PrintScopedPrinter<>))
                .As(typeof(IPrinter<>));
            builder.RegisterGeneric(typeof(FeatureSwitchedPrinter<>))
                .As(typeof(IFilePrinter<>));
            // These two open generics are registered as themselves, with no interface, so they are
            // resolved by their own type.
            builder.RegisterGeneric(typeof(PhantomPdfPrinter<>));
            builder.RegisterGeneric(typeof(DirectHtmlPrinter<>));

            builder.RegisterType<ResourcePrintScope>().As<IPrintScope<Resource>>();
            builder.RegisterType<ErrorPrinter>().As<IPrinter<PrintErrorModel>>();
            builder.RegisterType<DefaultPrintModelBuilder>().As<IPrintModelBuilder>();
        }
    }
}
