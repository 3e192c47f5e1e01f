/*
 * Declares the operations the application uses to report telemetry: timed resource and dashboard
 * views, named events, metrics and dependency calls. The TrackMetric and TrackDependency overloads
 * that take only names return disposable contexts instead of sending values. TrackMetricContext is
 * one such metric context, and it sends its measured time when disposed.
 */
using System;
using System.Collections.Generic;
using Pelvazo.ActivityLogging;

namespace GarmeFen.Core.Telemetry
{
    /// <summary>
    /// ITelemetryClient
    /// </summary>
    public interface ITelemetryClient
    {
        void TrackResource(string portal, Guid resourceId, double duration, TimedActivityRecord timedActivityRecord);
        void TrackDashboard(string portal, Guid dashboardId, double duration, TimedActivityRecord timedActivityRecord);
        void TrackDashboardResource(string portal, Guid dashboardId, Guid resourceId, double duration, TimedActivityRecord timedActivityRecord);
        void TrackEvent(string eventName, IDictionary<string, string> properties, IDictionary<string, double> metrics);
        /// <summary>
        /// Properties is optional and defaults to null.
        /// </summary>
        void TrackMetric(string metricName, double value, IDictionary<string, string> properties = null);
        void TrackDependency(string dependencyTypeName, string target, string dependencyName, DateTimeOffset startTime, TimeSpan duration, bool result);
        ITelemetryClientTrackMetricContext TrackMetric(string metricName);
        ITelemetryClientTrackDependencyContext TrackDependency(string dependencyTypeName, string target, string dependencyName);
    }

    /// <summary>
    /// Interface to track a metric
    /// </summary>
    public interface ITelemetryClientTrackMetricContext : IDisposable
    {
        /// <summary>
        /// Exposes the client the context reports to, and a properties dictionary that callers can
        /// fill before disposal.
        /// </summary>
        ITelemetryClient TelemetryClient { get; }
        IDictionary<string, string> Properties { get; }
    }
}
