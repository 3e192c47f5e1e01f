namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// The Microsoft identity platform (v2.0 endpoint) scopes asked for when a user signs a tabular
    /// model server in. Written from its callers: ModelServerOAuthLoginController asks consent for a
    /// service's scopes (plus Graph's when directory access is wanted) and ModelServerOAuthController
    /// redeems the code for the same service's scopes; the stored refresh token needs offline_access.
    /// Graph's scope is the one GraphApiOAuthTokenProvider uses.
    /// </summary>
    public static class ModelServerScopes
    {
        public static readonly string[] PowerBiScopes = { "https://analysis.windows.net/powerbi/api/.default", "offline_access" };

        public static readonly string[] AzureAnalysisServicesScopes = { "https://*.asazure.windows.net/.default", "offline_access" };

        public static readonly string[] AzureSqlScopes = { "https://database.windows.net/.default", "offline_access" };

        public static readonly string[] GraphScopes = { "https://graph.microsoft.com/.default" };
    }
}
