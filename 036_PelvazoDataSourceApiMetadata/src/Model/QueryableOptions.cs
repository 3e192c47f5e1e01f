/*
 * A record that pairs an optional disabling condition with an optional deprecation message key.
 */
#nullable enable
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model; 

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public record QueryableOptions(Maybe<IDisabledOnCondition> DisableOn, string? DeprecationMessageKey) : IQueryableOptions
    {
        /// <summary>
        /// Deprecation comes only from whether a message key was supplied; there is no separate
        /// flag.
        /// </summary>
        public bool IsDeprecated => DeprecationMessageKey != null;
    }
}
#nullable disable
