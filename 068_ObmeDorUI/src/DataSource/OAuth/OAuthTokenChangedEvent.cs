/*
 * Immutable bus message naming a changed OAuth token and the machine that changed it, so receivers
 * can skip their own events.
 */
using ObmeDor.Core.Source;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.DataSource.OAuth
{
    public class OAuthTokenChangedEvent : IOAuthTokenChangedEvent, IBusEvent
    {
        public OAuthTokenChangedEvent(OAuthTokenId tokenId, string sourceMachineName)
        {
            TokenId = tokenId;
            SourceMachineName = sourceMachineName;
        }

        public OAuthTokenId TokenId { get; }
        public string SourceMachineName { get; }
    }
}
