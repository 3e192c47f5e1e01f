namespace GarmeFen.Core
{
    /// <summary>
    /// How the portal signs in to an analysis server or database: as the signed-in user, as the
    /// application pool's account, or with an account, credentials or token of its own. The
    /// names are stored, so each spelling the code uses stands.
    /// </summary>
    public enum AnalysisServicesLoginType
    {
        CurrentUser,
        ApplicationPoolUser,
        AlternateAccount,
        Windows,
        AzureAD,
        SharedAccount,
        Specify,
        Domain,
        ServicePrincipal,
        SqlServerUsername,
        TransientImpersonation,
        AppPoolIdentity,
        AppPoolServiceAccount,
        ApplicationPool,
        AppManagedIdentity,
        ImpersonateServiceAccount,
        Impersonation,
        Credentials,
        UserNameAndPassword,
        OAuthInteractive,
        OAuthToken,
        OAuthUsernamePassword
    }
}
