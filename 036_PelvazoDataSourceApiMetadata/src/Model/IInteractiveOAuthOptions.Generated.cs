/*
 * Options for interactive OAuth: an optional disabling condition, a version, and whether multiple
 * tokens and token revocation are supported.
 */
using System;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IInteractiveOAuthOptions
    {
        Maybe<IDisabledOnCondition> DisableOn { get; }
        Version Version { get; }
        bool UsesMultipleTokens { get; }
        bool SupportsTokenRevocation { get; }
    }
}
