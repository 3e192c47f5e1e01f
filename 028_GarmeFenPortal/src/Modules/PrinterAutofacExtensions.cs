/*
 * Extension helpers that register a printer type together with the matching error-handling
 * decorator, with one instance per lifetime scope.
 */
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources;
using GarmeFen.Portal.Printing.Resources.Errors;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;

public static class PrinterAutofacExtensions {
	/// <summary>
	/// The constraint keeps non-printer types out at compile time; the HTML variant below does the
	/// same with its own decorator and interface.
	/// </summary>
	public static void RegisterPrinter<T>(this ContainerBuilder builder) where T : IPrinter {
		builder.RegisterDecorated<IPrinter>(typeof(T), typeof(ErrorHandlingPrinter)).As<IPrinter>().InstancePerLifetimeScope();
	}

	public static void RegisterHtmlPrinter<T>(this ContainerBuilder builder) where T : IHtmlPrinter {
		builder.RegisterDecorated<IHtmlPrinter>(typeof(T), typeof(ErrorHandlingHtmlPrinter)).As<IHtmlPrinter>().InstancePerLifetimeScope();
	}
}
