/*
 * Settable holder for the view state key, redirect URL, data source Guid and OAuth token id that
 * an OAuth redirect carries.
 */
using System;
using ObmeDor.Core.Source;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper;

public class DataSourceOAuthRedirectState
{
    public ViewStateKey ViewStateKey { get; set; }
    public string RedirectUrl { get; set; }

    public Guid DataSourceId { get; set; }

    public OAuthTokenId OAuthTokenId { get; set; }
}
