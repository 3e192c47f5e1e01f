/*
 * Drops HTTP dependency telemetry aimed at the host named in TelemetryConfig.SeqUrl, and passes
 * every other item on to the next processor in the chain. SeqUrl is read from the shared config on
 * each item, so a value set after construction still applies.
 */
using System;
using Autofac.AttributeExtensions;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace GarmeFen.Portal.Helpers.ApplicationInsights
{
    public class ApplicationInsightsDependencyFilter : ITelemetryProcessor
    {
        private readonly TelemetryConfig telemetryConfig;
        private readonly ITelemetryProcessor next;

        public ApplicationInsightsDependencyFilter(TelemetryConfig telemetryConfig, ITelemetryProcessor next)
        {
            this.telemetryConfig = telemetryConfig;
            this.next = next;
        }

        public void Process(ITelemetry item)
        {
            // The type test is an exact, case-sensitive match on "HTTP". Items with no Data skip
            // parsing and are forwarded.
            if (item is DependencyTelemetry dependencyTelemetry && dependencyTelemetry?.Type == "HTTP" && dependencyTelemetry?.Data != null)
            {
                Uri.TryCreate(dependencyTelemetry.Data, UriKind.Absolute, out var uri);
                if (uri != null)
                {
                    // Only hosts are compared, so scheme, port and path are ignored. If SeqUrl is
                    // missing or not absolute, seqUri is null and no host matches it, so nothing
                    // is dropped.
                    Uri.TryCreate(telemetryConfig.SeqUrl, UriKind.Absolute, out var seqUri);
                    if (uri?.Host == seqUri?.Host)
                    {
                        // Returning here without calling next is what removes the item from the
                        // pipeline.
                        return;
                    }
                }
            }
            next.Process(item);
        }
    }
}
