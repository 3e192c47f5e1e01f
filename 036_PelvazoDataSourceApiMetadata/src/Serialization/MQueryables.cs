/*
 * A queryable flag is either a constant boolean or an options object holding a disable condition
 * and a deprecation message key.
 */
using System.Diagnostics.CodeAnalysis;

namespace Pelvazo.DataSource.Api.Metadata.Serialization;

public abstract record MQueryable
{
}

internal record MConstantQueryable(bool Value) : MQueryable
{
}

internal record MOptionedQueryable(string? DisableOn, [property: MemberNotNullWhen(true, "MessageKey")] bool IsDeprecated, string? MessageKey) : MQueryable
{
}
