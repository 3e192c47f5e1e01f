/*
 * Measures the time from construction to Dispose and reports it as a metric through the given
 * client, together with any properties added in the meantime. It fits a using block, so the metric
 * is sent when the block exits.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace GarmeFen.Core.Telemetry
{
    /// <summary>
    /// Tracks a custom metric.
    /// </summary>
    public class TrackMetricContext : ITelemetryClientTrackMetricContext
    {
        private readonly ITelemetryClient _applicationInsightsTelemetryClient;
        private readonly Stopwatch _stopwatch;
        private readonly string _metricName;
        private readonly Dictionary<string, string> _properties;

        /// <summary>
        /// Constructor
        /// </summary>
        public TrackMetricContext(ITelemetryClient applicationInsightsTelemetryClient, string metricName)
        {
            _applicationInsightsTelemetryClient = applicationInsightsTelemetryClient;
            _metricName = metricName;
            _properties = new Dictionary<string, string>();
            _stopwatch = new Stopwatch();
            // Timing starts here, so the measured span runs from creation to disposal.
            _stopwatch.Start();
        }

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            _stopwatch.Stop();
            // Sends whole milliseconds as the value; for example, disposing 250 ms after creation
            // calls TrackMetric(name, 250, properties). Disposing again sends a second metric with
            // the same elapsed time.
            _applicationInsightsTelemetryClient.TrackMetric(_metricName, _stopwatch.ElapsedMilliseconds, _properties);
        }

        public ITelemetryClient TelemetryClient => _applicationInsightsTelemetryClient;
        public IDictionary<string, string> Properties => _properties;
    }
}
