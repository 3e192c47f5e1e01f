/*
 * Times each request through the rest of the OWIN pipeline and writes one structured log line when
 * it finishes, whether it completed or threw. Invoke starts a stopwatch, awaits the downstream
 * middleware, and then passes the context and elapsed time to the logging helper. On an exception
 * it logs that exception and rethrows it. The helper picks the status code and level, and checks
 * the quiet routes only for responses below 500 that carry no reported level.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Owin;
using Serilog;
using Serilog.Events;

namespace GarmeFen.Portal.Owin
{
    public class RequestLoggingMiddleware : IPelvazoOwinMiddleware
    {
        private readonly ILogger _log;
        private readonly IOwinPaths _owinPaths;
        private readonly IErrorReporting _errorReporting;

        public RequestLoggingMiddleware(
            ILogger log,
            IOwinPaths owinPaths,
            IErrorReporting errorReporting)
        {
            _log = log;
            _owinPaths = owinPaths;
            _errorReporting = errorReporting;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            var stopwatch = Stopwatch.StartNew();

            try
            {
                await next();
                LogRequestComplete(context, stopwatch);
            }
            catch(Exception ex)
            {
                // Logging happens before rethrowing so that failed requests are still recorded,
                // and a bare throw keeps the original stack trace.
                LogRequestComplete(context, stopwatch, ex);
                throw;
            }
        }

        private void LogRequestComplete(IOwinContext context, Stopwatch stopwatch, Exception exception = null)
        {
            // An exception is turned by the error-reporting service into a status code, level and
            // exception to log. Without one, err is empty and the response's own status decides.
            var err = exception != null ? _errorReporting.GetReportableError(exception) : default(ReportableError);
            int statusCode = (int?) err?.StatusCode ?? context.Response.StatusCode;

            // An explicit level on the reportable error wins. Otherwise a plain 503 response logs
            // as Error, a 200 on /signalr/negotiate logs as Debug, and a 200 elsewhere logs as
            // Information.
            var level = err?.Level
                ?? (statusCode >= (int)HttpStatusCode.InternalServerError
                    ? LogEventLevel.Error
                    : IsLowLogLevelRoute(context)
                        ? LogEventLevel.Debug
                        : LogEventLevel.Information);

            _log.ForContext("RequestUri", context.Request.Uri.AbsoluteUri)
                .ForContext("UserAgent", context.Request.Headers["User-Agent"])
                .Write(level, err?.Exception, "HTTP {RequestMethod} {RequestPath} responded {StatusCode} in {ElapsedMilliseconds:0.0000}ms",
                    context.Request.Method, context.Request.Path, statusCode, stopwatch.ElapsedMilliseconds);
        }

        private bool IsLowLogLevelRoute(IOwinContext context)
        {
            // StartsWithSegments matches whole segments, so /signalr and /signalr/hubs qualify but
            // /signalrx does not. A path ending in /Design counts only for POST, and the home page
            // only as the exact path /.
            bool isLowLogLevelRoute = _owinPaths.IsLowLogLevelRoute(context)
                || context.Request.Path.StartsWithSegments(new PathString("/signalr")) // signalr routes
                || context.Request.Path.StartsWithSegments(new PathString("/ws")) // websocket routes    
                || context.Request.Path.StartsWithSegments(new PathString("/Heartbeat.asmx")) // Heartbeat service                
                || context.Request.Path.Value.EndsWith("/jsdebug") // javascript proxy library
                || (context.Request.Path.Value.EndsWith("/Design") && context.Request.Method == "POST") // report designer
                || context.Request.Path.Value == "/"; // home page


            return isLowLogLevelRoute;
        }
    }
}
