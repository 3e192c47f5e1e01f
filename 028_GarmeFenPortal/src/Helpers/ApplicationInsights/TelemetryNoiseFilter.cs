/*
 * Filters telemetry by type before passing it to the next processor. Snapshot-collector events
 * named in ExcludedEvents are dropped. Metrics named in ExcludedMetrics are dropped only while the
 * ReduceApplicationInsightsLogging switch is on.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using GarmeFen.Core;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    /// <summary>
    /// Events in the list are always dropped, page views always pass, and any other telemetry type
    /// is forwarded unchanged.
    /// </summary>
    public class TelemetryNoiseFilter : ITelemetryProcessor
    {
        /// <summary>
        /// Event names are matched exactly and case-sensitively with the default string comparer. A
        /// null name is not in the set, so that event passes.
        /// </summary>
        private static readonly HashSet<string> ExcludedEvents = new HashSet<string>
        {
            "AppInsightsSnapshotCollectorLogs",
            "AppInsightsSnapshotUploaderLogs",
            "UploadSnapshotFinish",
            "SnapshotCollectorEnabled",
            "UploaderStart",
            "UploaderStop"
        };

        /// <summary>
        /// Metric names are matched exactly, including the placeholder text inside the parentheses.
        /// </summary>
        private static readonly HashSet<string> ExcludedMetrics = new HashSet<string>
        {
            @"\Process(??APP_WIN32_PROC??)\% Processor Time Normalized",
            @"\Process(??APP_WIN32_PROC??)\Private Bytes",
            @"\Process(??APP_WIN32_PROC??)\IO Data Bytes/sec",
            @"\.NET CLR Exceptions(??APP_CLR_PROC??)\# of Exceps Thrown / sec"
        };

        private readonly ITelemetryProcessor next;

        public TelemetryNoiseFilter(ITelemetryProcessor next)
        {
            this.next = next;
        }

        public void Process(ITelemetry item)
        {
            // Each branch hands the item to next only when its own check passes. Returning without
            // forwarding is how an item is dropped.
            item.IfIs<EventTelemetry>(eventTelemetry =>
                {
                    if (IncludeEvent(eventTelemetry))
                    {
                        next.Process(eventTelemetry);
                    }
                })
                .ElseIfIs<PageViewTelemetry>(next.Process)
                .ElseIfIs<MetricTelemetry>(metricTelemetry =>
                {
                    if (IncludeMetric(metricTelemetry))
                    {
                        next.Process(metricTelemetry);
                    }
                })
                .ElseIfIs<ITelemetry>(next.Process);
        }

        private static bool IncludeEvent(EventTelemetry eventTelemetry)
        {
            return !ExcludedEvents.Contains(eventTelemetry.Name);
        }

        /// <summary>
        /// A metric is dropped only when both the switch is enabled and its name is listed. With
        /// the switch off, every metric passes. The switch is read per item, so toggling it takes
        /// effect without rebuilding the filter.
        /// </summary>
        private static bool IncludeMetric(MetricTelemetry metricTelemetry)
        {
            return !CoreSwitch.ReduceApplicationInsightsLogging.Enabled || !ExcludedMetrics.Contains(metricTelemetry.Name);
        }
    }
}
