/*
 * Declares a round trip in which BuildState turns a view state key, data source id and token id
 * into a string, and ParseState turns a string back into a DataSourceOAuthRedirectState.
 */
using System;
using ObmeDor.Core.Source;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IDataSourceOAuthLoginStateProvider
    {
        string BuildState(ViewStateKey viewStateKey, Guid dataSourceResourceId, OAuthTokenId tokenId);

        DataSourceOAuthRedirectState ParseState(string state);
    }
}
