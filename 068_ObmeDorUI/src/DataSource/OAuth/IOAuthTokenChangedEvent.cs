/*
 * Bus event naming a changed OAuth token by id, together with a source machine name string.
 */
using ObmeDor.Core.Source;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.DataSource.OAuth;

public interface IOAuthTokenChangedEvent : IBusEvent
{
    OAuthTokenId TokenId { get; }

    string SourceMachineName { get; }
}
