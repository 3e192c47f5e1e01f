using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// An Azure Analysis Services (or Power BI workspace) server, reached with an OAuth access token.
    /// </summary>
    public interface IAzureAnalysisServicesServerConnectionInfo : IAnalysisServicesServerConnectionInfo
    {
        /// <summary>Connects with the app's own Entra ID registration instead of the signed-in user's.</summary>
        bool OverrideAppAuthentication { get; }

        string? EntraIdTenantId { get; }

        string? EntraIdClientId { get; }

        string? EntraIdClientSecret { get; }

        OAuthTokenId AccessTokenReference { get; }

        bool EnableEntraIdDirectoryAccess { get; }
    }
}
