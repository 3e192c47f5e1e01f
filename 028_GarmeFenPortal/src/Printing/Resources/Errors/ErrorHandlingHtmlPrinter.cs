/*
 * Wraps another HTML printer so that a failure while generating print HTML yields an error
 * document instead of an exception. Print logs a start message and times the inner call. Any
 * exception from that call is logged as a warning with the page size and turned into a
 * one-fragment document built by the error fragment factory.
 */
using System;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;
using Serilog;
using Pelvazo.Logging;
using GarmeFen.Resources.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
namespace GarmeFen.Portal.Printing.Resources.Errors
{
	public class ErrorHandlingHtmlPrinter : IHtmlPrinter
	{
		private IHtmlPrinter htmlPrinter;
		private IErrorHtmlFragmentFactory errorHtmlFragmentFactory;
		private ILogger logger;
		
		public ErrorHandlingHtmlPrinter(IHtmlPrinter htmlPrinter, IErrorHtmlFragmentFactory errorHtmlFragmentFactory, ILogger logger)
		{
			this.htmlPrinter = htmlPrinter;
			this.errorHtmlFragmentFactory = errorHtmlFragmentFactory;
			this.logger = logger;
		}

		public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
		{
			try
			{
				logger.Debug("Starting HTML printing");
				using (logger.WithTiming(l => l.Debug("Generated HTML for printing")))
				{
					return htmlPrinter.Print(pageSize);
				}
			}
			catch (Exception e)
			{
				logger.Warning(e, "Print HTML generation failed", pageSize);
				
				// The returned document holds only this error fragment, so nothing the inner
				// printer produced is kept.
				IScriptedHtmlFragment fragment = errorHtmlFragmentFactory.Create(e);
				return new PrintableHtmlDocument(fragment);
			}
		}
	}
}
