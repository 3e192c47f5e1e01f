using System;
using System.Web;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Controllers
{
	public class DiagnosticsExceptionBuilder : IDiagnosticsExceptionBuilder
	{
		private readonly IDiagnosticsChecker _diagnosticsChecker;

		public DiagnosticsExceptionBuilder(IDiagnosticsChecker diagnosticsChecker)
		{
			_diagnosticsChecker = diagnosticsChecker;
		}

		public Exception BuildDiagnosticException(Exception exception)
		{
			// An AggregateException with exactly one inner exception is unwrapped, so a single
			// awaited failure is judged on its real cause.
			if (exception is AggregateException aggregateException && aggregateException.InnerExceptions.Count == 1)
			{
				exception = aggregateException.InnerException;
			}

			if (exception is DiagnosticException)
			{
				return exception;
			}

			//Exception could be Internal exceptions. If this is the case, run internal diagnostics to see if it results in a diagnostic exception.
			try
			{
				// A non-diagnostic failure runs the minimal checks; if they pass, the original
				// exception is returned unchanged.
				_diagnosticsChecker.EnsureDiagnosticsPass(DiagnosticsConfig.Minimal);
			}
			catch (DiagnosticException e)
			{
				return e;
			}
			catch (Exception e)
			{
				return new DiagnosticException(e.Message, e) { Heading = DiagnosticText.DiagnosticsFailed };
			}

			return exception;
		}
	}
}
