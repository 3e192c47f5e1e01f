/*
 * Bus event naming a changed OAuth token and the machine that sent it.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.OAuthTokens;

public interface IOAuthTokenChangedEvent : IBusEvent
{
    OAuthTokenId TokenId { get; }
    string SourceMachineName { get; }
}
