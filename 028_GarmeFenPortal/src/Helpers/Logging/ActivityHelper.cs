/*
 * Wraps one static ActivitySource and creates client-kind activities from it under a fixed
 * outbound-request name.
 */
using System.Diagnostics;

namespace GarmeFen.Portal.Helpers.Logging
{
    internal static class ActivityHelper
    {
        private const string ActivitySourceName = "SerilogTracing.Instrumentation.AspNet";
        private const string OutboundRequestActivityName = "SerilogTracing.Instrumentation.AspNet.HttpRequestOut";

        private static readonly ActivitySource Source = new ActivitySource(ActivitySourceName);

        public static Activity CreateOutboundRequestActivity()
        {
            // CreateActivity returns null when no listener samples this source, so callers must
            // check the result.
            return Source.CreateActivity(OutboundRequestActivityName, ActivityKind.Client);
        }
    }
}
