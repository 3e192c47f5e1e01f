/*
 * An immutable record in which every member except EnableEntraIdDirectoryAccess must be set at
 * creation; that flag defaults to false when omitted.
 */
using System;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers
{
    public record ModelServerOAuthRedirectState
    {
        public required ViewStateKey ViewStateKey { get; init; }

        public required string RedirectUrl { get; init; }

        public required Guid ResourceId { get; init; }

        public required OAuthTokenId OAuthTokenId { get; init; }

        public required TabularService Service { get; init; }

        public bool EnableEntraIdDirectoryAccess { get; init; }
    }
}
