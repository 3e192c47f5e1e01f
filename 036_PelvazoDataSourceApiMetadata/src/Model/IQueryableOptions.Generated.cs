/*
 * Options for querying a source: an optional disabling condition and a deprecation flag. When that
 * flag is true, nullable analysis is promised a non-null message key.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IQueryableOptions
    {
        Maybe<IDisabledOnCondition> DisableOn { get; }
        [MemberNotNullWhen(true, "DeprecationMessageKey")]
        bool IsDeprecated { get; }
        string DeprecationMessageKey { get; }
    }
}
