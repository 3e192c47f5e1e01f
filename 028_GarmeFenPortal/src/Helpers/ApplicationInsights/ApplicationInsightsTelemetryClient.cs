/*
 * Reports portal telemetry by forwarding to an Application Insights TelemetryClient. The three
 * view methods all go through TrackView, which builds the event's properties and its one Duration
 * metric and hands them to TrackEvent. TrackDependency(type, target, name) returns a context that
 * starts timing when created. Nothing is sent for it until the caller disposes it, which reports
 * the start time, the elapsed time and the Result set in the meantime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Telemetry;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    /// <summary>
    /// The portal's telemetry client: reports through Application Insights' <see cref="TelemetryClient"/> over the
    /// container's <see cref="TelemetryConfiguration"/> (which <see cref="TelemetryConfigurationManager"/> sets up with
    /// the instrumentation key; with no key, Application Insights sends nothing). Resource and dashboard views are events
    /// carrying the portal, ids and the activity's task, with the duration as metric.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IApplicationInsightsTelemetryClient), typeof(ITelemetryClient) })]
    public class ApplicationInsightsTelemetryClient : IApplicationInsightsTelemetryClient
    {
        private readonly TelemetryClient _client;

        public ApplicationInsightsTelemetryClient(TelemetryConfiguration configuration)
        {
            _client = new TelemetryClient(configuration);
        }

        public void TrackResource(string portal, Guid resourceId, double duration, TimedActivityRecord timedActivityRecord)
            => TrackView("Resource", portal, null, resourceId, duration, timedActivityRecord);

        public void TrackDashboard(string portal, Guid dashboardId, double duration, TimedActivityRecord timedActivityRecord)
            => TrackView("Dashboard", portal, dashboardId, null, duration, timedActivityRecord);

        public void TrackDashboardResource(string portal, Guid dashboardId, Guid resourceId, double duration, TimedActivityRecord timedActivityRecord)
            => TrackView("DashboardResource", portal, dashboardId, resourceId, duration, timedActivityRecord);

        // A null id leaves its key out, so TrackResource sends only ResourceId, TrackDashboard
        // only DashboardId, and TrackDashboardResource both.
        private void TrackView(string eventName, string portal, Guid? dashboardId, Guid? resourceId, double duration, TimedActivityRecord record)
        {
            // Portal and Task keys are always present; with a null record, Task holds null.
            var properties = new Dictionary<string, string> { ["Portal"] = portal, ["Task"] = record?.Task };
            if (dashboardId != null) properties["DashboardId"] = dashboardId.ToString();
            if (resourceId != null) properties["ResourceId"] = resourceId.ToString();
            // The duration goes through unchanged, in whatever unit the caller measured it.
            TrackEvent(eventName, properties, new Dictionary<string, double> { ["Duration"] = duration });
        }

        public void TrackEvent(string eventName, IDictionary<string, string> properties, IDictionary<string, double> metrics)
            => _client.TrackEvent(eventName, properties, metrics);

        public void TrackMetric(string metricName, double value, IDictionary<string, string> properties = null)
            => _client.TrackMetric(metricName, value, properties);

        // The null arguments fill TelemetryClient's data and resultCode parameters; the bool
        // becomes the dependency's success flag.
        public void TrackDependency(string dependencyTypeName, string target, string dependencyName, DateTimeOffset startTime, TimeSpan duration, bool result)
            => _client.TrackDependency(dependencyTypeName, target, dependencyName, null, startTime, duration, null, result);

        public ITelemetryClientTrackMetricContext TrackMetric(string metricName) => new TrackMetricContext(this, metricName);

        // The context must be disposed for the dependency to be tracked; until then it only keeps
        // timing.
        public ITelemetryClientTrackDependencyContext TrackDependency(string dependencyTypeName, string target, string dependencyName)
            => new DependencyContext(this, dependencyTypeName, target, dependencyName);

        /// <summary>Times the call from creation to Dispose, then tracks it with <see cref="Result"/>.</summary>
        private sealed class DependencyContext : ITelemetryClientTrackDependencyContext
        {
            private readonly ITelemetryClient _client;
            private readonly string _typeName, _target, _name;
            /// <summary>
            /// The wall-clock start only stamps when the call began; the duration comes from the
            /// Stopwatch, so a clock change during the call does not skew it.
            /// </summary>
            private readonly DateTimeOffset _start = DateTimeOffset.UtcNow;
            private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

            public DependencyContext(ITelemetryClient client, string typeName, string target, string name)
            {
                _client = client;
                _typeName = typeName;
                _target = target;
                _name = name;
            }

            /// <summary>
            /// Defaults to false, so a dependency reports as failed unless the caller sets this to
            /// true before Dispose.
            /// </summary>
            public bool Result { get; set; }

            /// <summary>
            /// Goes back through the owning client's TrackDependency overload that takes a start
            /// time, which passes it on to Application Insights.
            /// </summary>
            public void Dispose() => _client.TrackDependency(_typeName, _target, _name, _start, _stopwatch.Elapsed, Result);
        }
    }
}
