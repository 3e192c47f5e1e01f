/*
 * Maps one exception to another exception for diagnostics.
 */
using System;

namespace GarmeFen.Portal.Controllers
{
	public interface IDiagnosticsExceptionBuilder
	{
		Exception BuildDiagnosticException(Exception exception);
	}
}
