/*
 * Wraps another publication builder so that any log output produced while it builds makes the
 * build fail, throwing the captured text as the exception message instead of returning the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Logging;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.PublicationRules
{
    internal class LogCapturingPublicationBuilder<T, TResult> : IPublicationBuilder<T, TResult>
        where T : QueuedPublication
    {
        private readonly IPublicationBuilder<T, TResult> _inner;

        public LogCapturingPublicationBuilder(IPublicationBuilder<T, TResult> inner)
        {
            _inner = inner;
        }

        public async Task<TResult> Build(T item, CancellationToken cancellationToken)
        {
            var builtResult = await LogHelper.ExecuteAndCaptureLogs(ct => _inner.Build(item, ct), cancellationToken).ConfigureAwait(false);

            // A successful inner build still fails if anything at all was logged during it.
            if (builtResult.LogOutput.Length > 0)
                throw new Exception(builtResult.LogOutput);

            return builtResult.Result;
        }
    }
}
