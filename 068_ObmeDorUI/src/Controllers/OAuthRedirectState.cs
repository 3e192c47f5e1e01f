using System;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// The state a data source's OAuth sign-in carries through the provider's redirect (written from its two users,
    /// DataSourceOAuthLoginController, which builds it, and DataSourceOAuthController, which reads it back; the same
    /// shape as ModelServerOAuthRedirectState without the model server's service).
    /// </summary>
    public record OAuthRedirectState
    {
        public required ViewStateKey ViewStateKey { get; init; }

        public required string RedirectUrl { get; init; }

        public required Guid ResourceId { get; init; }

        public required OAuthTokenId OAuthTokenId { get; init; }
    }
}
