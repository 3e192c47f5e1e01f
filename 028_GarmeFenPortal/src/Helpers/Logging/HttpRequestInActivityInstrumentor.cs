/*
 * Writes one Serilog completion event for each inbound ASP.NET request by observing the
 * TelemetryCorrelation diagnostic events, not by instrumenting activities. On the start event it
 * marks the current Activity as recorded. On the stop event it clears that flag and builds the
 * LogEvent itself, stamped at start plus duration and carrying the activity's trace and span ids.
 * RequestLevel sets the level from a ReportableError in HttpContext.Items, or else from the status
 * code and a route check that demotes noisy paths to Debug. Events are ignored when
 * HttpContext.Current or Activity.Current is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using Serilog;
using Serilog.Events;
using Serilog.Parsing;
using SerilogTracing.Instrumentation;
using GarmeFen.Portal.Owin;

namespace GarmeFen.Portal.Helpers.Logging
{
    /// <summary>
    /// SeriLogTracing instrumentor for inbound http requests
    /// </summary>
    public class HttpRequestInActivityInstrumentor : IActivityInstrumentor, IInstrumentationEventObserver
    {
        private ILogger _logger;
        private static readonly MessageTemplate MessageTemplate = new MessageTemplateParser().Parse("Inbound HTTP {RequestMethod} {RequestPath} responded {StatusCode}");

        public HttpRequestInActivityInstrumentor(ILogger logger)
        {
            _logger = logger;
        }

        public bool ShouldSubscribeTo(string diagnosticListenerName)
        {
            return diagnosticListenerName == "Microsoft.AspNet.TelemetryCorrelation";
        }

        public void OnNext(string eventName, object eventArgs)
        {
            var httpContext = HttpContext.Current;
            if (httpContext != null)
            {
                var activity = Activity.Current;
                if (activity is not null)
                {
                    if (eventName == "Microsoft.AspNet.HttpReqIn.Start")
                    {
                        activity.ActivityTraceFlags |= ActivityTraceFlags.Recorded;
                    }
                    else if (eventName == "Microsoft.AspNet.HttpReqIn.Stop")
                    {
                        activity.ActivityTraceFlags &= ~ActivityTraceFlags.Recorded;

                        var startTimestamp = activity.StartTimeUtc;
                        // The end is StartTimeUtc plus Duration: a 250 ms request ends 250 ms
                        // after its start, and that instant is expressed with the local offset
                        // rather than UTC.
                        var endTimestamp = new DateTimeOffset(startTimestamp + activity.Duration).ToLocalTime();

                        var properties = new Dictionary<string, LogEventPropertyValue>
                        {
                            ["RequestMethod"] = new ScalarValue(httpContext.Request.HttpMethod),
                            ["RequestPath"] = new ScalarValue(httpContext.Request.Path),
                            ["StatusCode"] = new ScalarValue(httpContext.Response.StatusCode),
                            ["SpanStartTimestamp"] = new ScalarValue(startTimestamp),
                            ["SpanKind"] = new ScalarValue(ActivityKind.Server),
                        };

                        // ParentSpanId is added only when it is neither the default struct nor
                        // equal to the hex form of the default span id, so a request with no
                        // incoming parent has no ParentSpanId property.
                        if (activity.ParentSpanId is { } parentSpanIdStruct &&
                            parentSpanIdStruct != default(ActivitySpanId) &&
                            parentSpanIdStruct.ToHexString() is { } parentSpanId &&
                            default(ActivitySpanId).ToHexString() is { } emptySpanId &&
                            parentSpanId != emptySpanId)
                        {
                            properties["ParentSpanId"] = new ScalarValue(activity.ParentSpanId);
                        }
                        // The exception comes from httpContext.Error, which can be null. The
                        // template's RequestMethod, RequestPath and StatusCode holes are filled
                        // from the dictionary above.
                        var logEvent = new LogEvent(endTimestamp, RequestLevel(httpContext), httpContext.Error, MessageTemplate, properties.Select(p => new LogEventProperty(p.Key, p.Value)), activity.TraceId, activity.SpanId);
                        _logger.Write(logEvent);
                    }
                }
            }
        }

        /// <summary>
        /// A ReportableError in Items wins outright. Otherwise a status below 500 gives Debug or
        /// Information by route, and 500 or above gives Warning. Example: 404 on /signalr/hubs
        /// gives Debug, 404 on /orders gives Information, and 503 gives Warning.
        /// </summary>
        private static LogEventLevel RequestLevel(HttpContext httpContext)
        {
            if (httpContext.Items["ReportableError"] is ReportableError reportableError)
            {
                return reportableError.Level;
            }

            if (httpContext.Response.StatusCode < 500)
            {
                return IsLowLogLevelRoute(httpContext) ? LogEventLevel.Debug : LogEventLevel.Information;
            }

            return LogEventLevel.Warning;
        }

        /// <summary>
        /// The application path is stripped first so prefixes match relative to the app root: with
        /// ApplicationPath /portal, /portal/ws/feed becomes /ws/feed and matches /ws.
        /// StartsWithSegments compares whole segments, so /wsx does not match /ws.
        /// </summary>
        private static bool IsLowLogLevelRoute(HttpContext context)
        {
            var pth = new Microsoft.Owin.PathString(context.Request.Path);
            var appPath = context.Request.ApplicationPath;

            if (appPath != null && pth.StartsWithSegments(new Microsoft.Owin.PathString(appPath)))
            {
                pth = new Microsoft.Owin.PathString(pth.Value!.Substring(appPath.Length));
            }

            return context.Request.RequestContext.RouteData.DataTokens.ContainsKey("lowLogLevel")
                || pth.StartsWithSegments(new Microsoft.Owin.PathString("/signalr"))
                || pth.StartsWithSegments(new Microsoft.Owin.PathString("/ws"))
                || pth.StartsWithSegments(new Microsoft.Owin.PathString("/Heartbeat.asmx"))
                || pth.Value.EndsWith("/jsdebug")
                ||pth.Value == "/";
        }

        public void InstrumentActivity(Activity activity, string eventName, object eventArgs)
        {
        }
    }
}
