using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The Sage X3 cloud data source's tokens come from the cloud service's own sign-in, a host that this installation has no
/// connection to: nothing in the portal holds those tokens or the app registration to ask for them. Asking for them here
/// fails with <see cref="SageX3CloudSignInUnavailableException"/>, which reaches the data source process as the call's
/// exception; the other data sources' processes don't call it.
/// </summary>
[SingleInstance(As = new[] { typeof(ISageX3CloudOAuthTokenProvider) })]
public class SageX3CloudOAuthTokenProvider : ISageX3CloudOAuthTokenProvider
{
    public Task<OAuthTokens> GetToken(CancellationToken cancellationToken) =>
        Task.FromException<OAuthTokens>(new SageX3CloudSignInUnavailableException());
}

public class SageX3CloudSignInUnavailableException : Exception
{
    public SageX3CloudSignInUnavailableException()
        : base("No Sage X3 cloud sign-in is set up for this installation, so no tokens can be handed to the data source.")
    {
    }
}
