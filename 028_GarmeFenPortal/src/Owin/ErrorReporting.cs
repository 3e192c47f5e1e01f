/*
 * Turns a caught exception into a ReportableError. The exception is first rebuilt by the
 * diagnostics builder, and the HTTP status, log level and help URL all come from that rebuilt
 * exception, not from the original one.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using Serilog.Events;
using GarmeFen.Core;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Owin.Authentication;

namespace GarmeFen.Portal.Owin;

public class ErrorReporting : IErrorReporting
{
    internal const string ReportableErrorKey = nameof(ReportableError);
    private readonly IDiagnosticsExceptionBuilder _diagnosticsExceptionBuilder;
    public ErrorReporting(IDiagnosticsExceptionBuilder diagnosticsExceptionBuilder)
    {
        _diagnosticsExceptionBuilder = diagnosticsExceptionBuilder;
    }

    public ReportableError GetReportableError(Exception exception)
    {
        Exception reportableException = _diagnosticsExceptionBuilder.BuildDiagnosticException(exception);
        // Only an HttpException carries its own code. Any other exception, or a null result from
        // the builder, maps to 500.
        HttpStatusCode statusCode = (HttpStatusCode)((reportableException as HttpException)?.GetHttpCode() ?? 500);
        // Authentication failures, cancelled tasks and unauthorized users are logged at
        // Information. Everything else is logged at Warning.
        LogEventLevel level = ShouldDemoteToInformation(reportableException) ? LogEventLevel.Information : LogEventLevel.Warning;
        var helpUrl = HelpUrlGenerator.ForError(reportableException);
        return new(reportableException, statusCode, level, helpUrl);
    }

    private static bool ShouldDemoteToInformation(Exception ex) =>
        ex is UnableToAuthenticateUserDiagnosticException
        or TaskCanceledException
        or UnauthorizedUserException;
}

public record ReportableError(Exception Exception, HttpStatusCode StatusCode, LogEventLevel Level, string HelpUrl);
