/*
 * Wraps a Guid as the identifier type for OAuth tokens.
 */
namespace ObmeDor.Core.Source
{
    using System;
    using Pelvazo.Primitives;

    public class OAuthTokenId : TypedGuid
    {
        public OAuthTokenId(Guid value)
            : base(value)
        {
        }
    }
}
