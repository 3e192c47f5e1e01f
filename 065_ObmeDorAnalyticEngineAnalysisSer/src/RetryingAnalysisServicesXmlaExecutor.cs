/*
 * Adds retries around an IBatchingXmlaExecutor, which is registered as the shared IXmlaExecutor.
 */
using System.Collections.Generic;
using System.Threading;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Serilog;
using Pelvazo.Logging;
using ObmeDor.Core.Analytics;
using Pelvazo.Utilities;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = new []{ typeof(IXmlaExecutor) })]
    public class RetryingAnalysisServicesXmlaExecutor : IXmlaExecutor
    {
        private readonly IBatchingXmlaExecutor _inner;
        private readonly IDelayer _delayer;

        public RetryingAnalysisServicesXmlaExecutor(IBatchingXmlaExecutor inner, IDelayer delayer)
        {
            _inner = inner;
            _delayer = delayer;
        }

        public void ExecuteXmlaAsBatch(Server server, IEnumerable<string> xmla, ILogger logger, CancellationToken cancellationToken)
        {
            // The When predicate limits retrying to CubePublishingException instances marked
            // IsRetryable. Each wait uses that exception's own RetryDelay through IDelayer.
            // Retries are logged to the caller's logger and stop on cancellation. After the limit
            // of 3 given to GiveUpAndThrowLastAfter, the last exception is thrown.
            Configure.Run(Configure.GiveUpAndThrowLastAfter(Configure
                        .When(Configure.Retry.LogTo(logger).CancelOn(cancellationToken),
                            exception => exception is CubePublishingException cubeException && cubeException.IsRetryable)
                        .Delay(exception => ((CubePublishingException)exception).RetryDelay, _delayer), 3),
                _ => _inner.ExecuteXmlaAsBatch(server, xmla));
        }
    }
}
