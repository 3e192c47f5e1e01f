/*
 * Wraps a PDF printer so that each print job runs inside its own logging scope with timing, and a
 * failed job still yields a PDF. The inner call runs under a retry policy. Any exception that
 * leaves the policy is logged with the page info and handed to the error printer as a message
 * model.
 */
using System;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Printing.Printers;
using Serilog;
using Pelvazo.Exceptions;
using Pelvazo.Logging;
using Pelvazo.Phantom;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;
using Pelvazo.Utilities;
using static Pelvazo.Utilities.Configure;
namespace GarmeFen.Portal.Printing.Resources.Errors
{
	public class ErrorHandlingPrinter : IPrinter
	{
		private IPrinter decorated;
		private IPrinter<PrintErrorModel> errorPrinter;
		private ILogger logger;

		public ErrorHandlingPrinter(IPrinter decorated, IPrinter<PrintErrorModel> errorPrinter, ILogger logger)
		{
			this.decorated = decorated;
			this.errorPrinter = errorPrinter;
			this.logger = logger;
		}

		public IPdfDocument Print(IPrintPageInfo info)
		{
			try
			{
				// A fresh Guid on each call tags this job's log entries under PrintJobId.
				using (logger.ForScopeContext("PrintJobId", Guid.NewGuid()).Scope())
				{
					using (logger.WithTiming(l => l.Debug("Generated PDF for printing")))
					{
						// The inner print runs under a policy composed from
						// On<PhantomExitedUnexpectedlyException>(Retry) and GiveUpAfter(…, 2);
						// whatever escapes Run lands in the catch below.
						return Run(GiveUpAfter(On<PhantomExitedUnexpectedlyException>(Retry), 2), _ => decorated.Print(info));
					}	
				}
			}
			catch (Exception e)
			{
				logger.ForContext("PrintPageInfo", info, true).Warning(e, "PDF print failed");

				// A null or empty localized message falls back to the generic unknown-error text,
				// so the error page never shows a blank message.
				string interalMessage = e.GetLocalizedMessage().NullIfEmpty() ?? PageText.Message_UnknownError;
				return errorPrinter.Print(new PrintErrorModel(interalMessage), info);
			}
		}
	}
}
