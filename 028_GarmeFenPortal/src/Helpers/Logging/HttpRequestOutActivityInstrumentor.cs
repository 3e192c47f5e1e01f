using System;
using System.Diagnostics;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Serilog.Events;
using Serilog.Parsing;
using SerilogTracing.Instrumentation;

namespace GarmeFen.Portal.Helpers.Logging
{
    /// <summary>
    /// The activity instrumentor to add HTTP request processing information as new activity on outgoing HTTP requests that fail
    /// </summary>
    internal sealed class HttpRequestOutActivityInstrumentor : IActivityInstrumentor
    {
        private const string TraceParentHeader = "traceparent";
        private const string RequestOutOperation = "System.Net.Http.Desktop.HttpRequestOut";
        private static readonly MessageTemplate MessageTemplate = new MessageTemplateParser().Parse("Outbound HTTP {RequestMethod} {RequestUri} received {StatusCode}");

        public bool ShouldSubscribeTo(string diagnosticListenerName) => diagnosticListenerName == "System.Net.Http.Desktop";

        public void InstrumentActivity(Activity activity, string eventName, object eventArgs)
        {
            // Only the Start and Stop events of outbound requests are handled.
            if (eventName is "System.Net.Http.Desktop.HttpRequestOut.Start")
            {
                InstrumentRequestStart(activity, eventArgs);
            }
            else if (eventName is "System.Net.Http.Desktop.HttpRequestOut.Stop")
            {
                InstrumentRequestEnd(eventArgs);
            }
        }

        private void InstrumentRequestStart(Activity activity, object eventArgs)
        {
            // Without a request that has a URI, nothing is changed.
            if (_requestAccessor.TryGetValue(eventArgs, out var request) && request?.RequestUri is { } requestUri)
            {
                // Creation of the Activity originally changes the Activity.Current to it from the parent. However, because we are going to rename and restore the Activity before
                // we finish, we should potentially move it back to the parent here. Some things (such as HttpClient events) occur inside the Activity, but other events (such as HTTP retry attempts) occur outside it
                Activity.Current = activity.Parent;

                // Create a replacement activity with all the same properties as the original value, but with a new Display Name.
                // If we changed the name of the original Activity, it would affect anything else instrumented around the outgoing request, including processing outputs
                var replacementActivity = CreateReplacementActivity(activity);

                // The original activity stops recording and requests no data, so only the
                // replacement produces the span.
                activity.ActivityTraceFlags &= ~ActivityTraceFlags.Recorded;
                activity.IsAllDataRequested = false;

                // The replacement is null when no listener samples the source. In that case no
                // traceparent header is added here.
                if (replacementActivity != null)
                {
                    // ConditionalWeakTable.Add throws for an existing key, so any earlier entry
                    // for the same request is removed first.
                    _requestActivities.Remove(request);
                    _requestActivities.Add(request, replacementActivity);

                    replacementActivity.SetMessageTemplateOverride(MessageTemplate);
                    replacementActivity.DisplayName = MessageTemplate.Text;

                    replacementActivity.SetLogEventProperties(new LogEventProperty("RequestMethod", new ScalarValue(request.Method)),
                        new LogEventProperty("RequestUri", new ScalarValue(Sanitize(requestUri))));
                    // Activity.Id is assigned on Start, so the traceparent header must come after
                    // it. Downstream services then see the replacement as the parent span.
                    replacementActivity.Start();
                    request.Headers.Add(TraceParentHeader, replacementActivity.Id);
                }
            }
        }

        private void InstrumentRequestEnd(object eventArgs)
        {
            if (_requestAccessor.TryGetValue(eventArgs, out var request) && request is not null && this._requestActivities.TryGetValue(request, out var activity))
            {
                // The status code is null when there is no response, such as after a connection
                // failure.
                int? httpStatusCode = _responseAccessor.TryGetValue(eventArgs, out var response)
                    ? (int?)response?.StatusCode
                    : null;
                activity.SetLogEventProperty(new LogEventProperty("StatusCode", new ScalarValue(httpStatusCode)));

                // A null code fails the >= 400 comparison. In that case only a faulted request
                // task marks the span as an error.
                if ((activity.Status == ActivityStatusCode.Unset && httpStatusCode >= 400) ||
                    (_requestTaskStatusAccessor.TryGetValue(eventArgs, out var requestTaskStatus) && requestTaskStatus == TaskStatus.Faulted))
                {
                    activity.SetStatus(ActivityStatusCode.Error);
                }

                activity.Stop();
                // The weak table also drops the entry when the request is collected, even if Stop
                // never arrives.
                _requestActivities.Remove(request);
            }
        }

        private static Activity CreateReplacementActivity(Activity originalActivity)
        {
            // Use the customized helper method to avoid rejected child activities due to sampler
            Activity replacementActivity = ActivityHelper.CreateOutboundRequestActivity();

            if (replacementActivity is not null)
            {
                foreach (var tag in originalActivity.Tags)
                {
                    replacementActivity.AddTag(tag.Key, tag.Value);
                }

                // ActivityHelper doesn't provide any method to set flags
                replacementActivity.SetParentId(originalActivity.TraceId, originalActivity.ParentSpanId,
                    replacementActivity.ActivityTraceFlags);
            }
            return replacementActivity;
        }

        /// <summary>
        /// Removes the query, fragment and credentials, then masks everything between the first
        /// /auth/ and the last slash. For example, /api/auth/abc/def/x becomes /api/auth/.../x.
        /// </summary>
        private static string Sanitize(Uri uri)
        {
            var builder = new UriBuilder(uri)
            {
                Query = null,
                Fragment = null,
                UserName = null,
                Password = null
            };
            return new Regex("/auth/.*/").Replace(builder.ToString(), "/auth/.../");
        }

        /// <summary>
        /// These read the named properties from the diagnostic event payload objects.
        /// </summary>
        private readonly PropertyAccessor<HttpWebRequest> _requestAccessor = new("Request");
        private readonly PropertyAccessor<TaskStatus> _requestTaskStatusAccessor = new("RequestTaskStatus");
        private readonly PropertyAccessor<HttpWebResponse> _responseAccessor = new("Response");
        /// <summary>
        /// Keyed weakly on the request, so abandoned requests do not keep their activities alive.
        /// </summary>
        private readonly ConditionalWeakTable<HttpWebRequest, Activity> _requestActivities = new();
    }
}
