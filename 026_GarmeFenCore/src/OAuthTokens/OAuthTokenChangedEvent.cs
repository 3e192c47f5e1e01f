/*
 * Records which OAuth token changed and the name of the machine it came from; both values are set
 * once in the constructor.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.OAuthTokens;

public class OAuthTokenChangedEvent : IOAuthTokenChangedEvent
{
  public OAuthTokenChangedEvent(OAuthTokenId tokenId, string sourceMachineName) => (TokenId, SourceMachineName) = (tokenId, sourceMachineName);
  public OAuthTokenId TokenId { get; }
  public string       SourceMachineName { get; }
}
