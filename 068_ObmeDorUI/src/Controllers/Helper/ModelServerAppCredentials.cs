namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// The app registration (client id and secret) used to sign in to a tabular service. Written
    /// from its callers: IModelServerAppRegistration.AppRegistration returns it and the OAuth
    /// controllers and token providers deconstruct it into (clientId, clientSecret).
    /// </summary>
    public record ModelServerAppCredentials(string ClientId, string ClientSecret);
}
