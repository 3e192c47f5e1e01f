/*
 * Carries a data source Guid and its OAuth user view model as a client event; both are fixed in
 * the constructor and exposed read-only.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.DataSource;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class OAuthTokensGrantedEvent : IClientEvent
{
    public OAuthTokensGrantedEvent(System.Guid dataSourceId, DataSourceOAuthUserViewModel user)
    {
        DataSourceId = dataSourceId;
        User = user;
    }

    public System.Guid DataSourceId { get; }

    public DataSourceOAuthUserViewModel User { get; }
}
