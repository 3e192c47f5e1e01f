using System.Collections.Generic;
using System.Linq;
using Serilog.Core;
using Serilog.Core.Enrichers;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Extension methods for adding and retrieving log context.
    /// </summary>
    public static class RequestContextLogExtensions
    {
        /// <summary>
        /// The item key is the constant's own name, so AddLogContext and GetLogEnrichers share one
        /// list per request.
        /// </summary>
        private const string RequestLogEnrichers = nameof (RequestLogEnrichers);

        /// <summary>
        /// Adds a log context item to the current request context
        /// </summary>
        /// <param name="requestContext">current request context</param>
        /// <param name="name">the name of the context item</param>
        /// <param name="value">the value of the context item</param>
        /// <param name="destructureObjects">denotes whether to destructure objects that are passed in</param>
        public static IRequestContext AddLogContext(this IRequestContext requestContext, string name, object value, bool destructureObjects = false)
        {
            // The list is created on first use and then appended to; adding the same name twice
            // keeps both enrichers in insertion order.
            requestContext.GetOrAddItem(RequestLogEnrichers, () => new List<ILogEventEnricher>()).Add(new PropertyEnricher(name, value, destructureObjects));
            return requestContext;
        }

        /// <summary>
        /// Retrieves all items added to the current log context.
        /// </summary>
        /// <param name="requestContext">current request context</param>
        public static IEnumerable<ILogEventEnricher> GetLogEnrichers(this IRequestContext requestContext)
        {
            // Outside an available request context this returns an empty sequence instead of
            // reading items.
            if (!requestContext.IsAvailable)
            {
                return Enumerable.Empty<ILogEventEnricher>();
            }

            IEnumerable<ILogEventEnricher> enrichers = requestContext.GetItem<List<ILogEventEnricher>>(RequestLogEnrichers);

            // A request that never had log context added yields an empty sequence, never null.
            return enrichers ?? Enumerable.Empty<ILogEventEnricher>();
        }
    }
}
