using GarmeFen.Core.OAuthTokens;
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Opens connections to the tabular server of one configured connection, and says how it authenticates.
    /// </summary>
    public interface ITabularServerConnectionProvider
    {
        Server CreateTabularServerConnection();
        bool IsUsingEntraAuth();
        OAuthTokenId GetOauthTokenId();
        bool DeployingToAzure();
        bool IsOverridingAppAuthentication();
    }
}
