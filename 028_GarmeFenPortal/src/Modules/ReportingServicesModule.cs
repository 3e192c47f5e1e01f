/*
 * Supplies view info for reporting-services reports and, for printing, registers the printable
 * HTML printer with its error-handling decorator.
 */
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources.Errors;
using GarmeFen.Resources.ReportingServicesReports;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

public class ReportingServicesModule : Module, IViewModule, IPrintModule
{
	public void ConfigureForView(ContainerBuilder builder) {
		builder.RegisterType<ResourceViewInfo<ReportingServicesReport>>().As<IResourceViewInfo>();
	}

	public void ConfigureForPrint(ContainerBuilder builder) {
		// Printers
		builder.RegisterPrinter<PrintableHtmlPrinter>();
		// Registered directly as an IHtmlPrinter rather than through RegisterHtmlPrinter, so no
		// error-handling decorator is applied to it.
		builder.RegisterType<UnsupportedHtmlPrinter>().As<IHtmlPrinter>();
	}
}
