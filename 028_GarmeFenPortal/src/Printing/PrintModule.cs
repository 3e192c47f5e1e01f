/*
 * Registers the print services with the container, binding each interface to the resource-oriented
 * or print-specific implementation listed.
 */
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Printing
{
	public class PrintModule : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			// Anything resolving IPrintModelBuilder, such as PrintPageFactory's factory, receives
			// the resource builder rather than the default one.
			builder.RegisterType<ResourcePrintModelBuilder>().As<IPrintModelBuilder>();
			builder.RegisterType<DefaultPrintResourceStyleSheetProvider>().As<IPrintResourceStyleSheetProvider>();
			builder.RegisterType<PrintCommonStyleSheets>().As<ICommonStyleSheets>();
			builder.RegisterType<DataUriImageUrlBuilder>().As<IImageUrlBuilder>();
		}
	}
}
