using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{

    /// <summary>
    /// Helpful extensions for <see cref="OpenAIQueryModel"/>  
    /// </summary>
    public static class OpenAIQueryModelExtensions
    {
        /// <summary>
        /// Match the particular type of OpenAI query and return the specified result.
        /// </summary>
        [Pure]
        public static T MatchQuery<T>(
            this OpenAIQueryModel model,
            [InstantHandle] Func<OpenAIAdvancedQuery, T> advanced,
            [InstantHandle] Func<OpenAISimpleQuery, T> simple
        )
        {
            // Only the query matching QueryType is passed to its handler, so the other query
            // property is never read. Any unlisted QueryType value, including an undefined enum
            // cast, throws ArgumentOutOfRangeException instead of returning a default.
            return model.QueryType switch {
                OpenAIQueryType.Advanced => advanced(model.AdvancedQuery),
                OpenAIQueryType.Simple => simple(model.SimpleQuery),
                _ => throw new ArgumentOutOfRangeException("QueryType")
            };
        }
    }

}
