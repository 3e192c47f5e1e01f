/*
 * Immutable record of interactive OAuth settings: optional disable condition, version,
 * multiple-token use and token revocation support.
 */
using System;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public record InteractiveOAuthOptions(Maybe<IDisabledOnCondition> DisableOn, Version Version, bool UsesMultipleTokens, bool SupportsTokenRevocation) : IInteractiveOAuthOptions;
}
